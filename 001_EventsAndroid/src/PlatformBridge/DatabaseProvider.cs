/*
 * Resolves the absolute file path Android assigns to a database named after the given EVContext's
 * Id, using the application context from the injected globals.
 */
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Droid;
using Events.IOC;
using Events.PlatformBridge;

namespace Events.Android.PlatformBridge
{
	[Implementation(Scope = Scope.PerContext)]
	internal sealed class DatabaseProvider : IDatabaseProvider
	{
		private readonly IMvxAndroidGlobals _globals;

		public DatabaseProvider(IMvxAndroidGlobals globals)
		{
			_globals = globals;
		}

		string IDatabaseProvider.GetDatabasePath(EVContext context)
		{
			return _globals.ApplicationContext.GetDatabasePath(context.Id).AbsolutePath;
		}
	}
}
