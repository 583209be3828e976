/*
 * Opens SQLite connections for each conference. The context is validated, IDatabaseProvider maps
 * it to a database file path, and that path is passed to the connection factory. The provider is
 * registered as a lazily created singleton.
 */
namespace Events.Services
{
	using System;
	using IOC;
	using Cirrious.MvvmCross.Community.Plugins.Sqlite;
	using PlatformBridge;

	[Implementation(Lazy = true, Scope = Scope.Singleton)]
	internal class SQLiteConnectionProvider : ISQLiteConnectionProvider
	{
		private readonly ISQLiteConnectionFactory _factory;
		private readonly IDatabaseProvider _dbProvider;

		public SQLiteConnectionProvider(ISQLiteConnectionFactory factory, IDatabaseProvider dbProvider)
		{
			_factory = factory;
			_dbProvider = dbProvider;
		}

		private ISQLiteConnection Create(string name)
		{
			return _factory.Create(name);
		}

		#region Implementation of ISQLiteConnectionProvider

		/// <summary>
		/// Rejects a null context, or a context with a null Id, before any path is computed.
		/// </summary>
		void Validate(EVContext context)
		{
			if (context == null)
				throw new ArgumentNullException("context");
			if (context.Id == null)
				throw new ArgumentException("context.Id");
		}

		ISQLiteConnection ISQLiteConnectionProvider.Create(EVContext context)
		{
			Validate(context);
			return Create(_dbProvider.GetDatabasePath(context));
		}
		#endregion
	}
}
