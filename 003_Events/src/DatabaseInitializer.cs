/*
 * Creates SQLite tables from types in its own assembly that carry a marker attribute. Types with
 * GlobalTableAttribute go into the database of App.Context, and types with
 * ConferenceTableAttribute go into the database of a given conference context. One shared instance
 * is created lazily on the first read of Instance. Each call opens a connection from the provider,
 * creates one table per matching type and disposes the connection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Events.Services;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using System.Linq;

namespace Events
{
	public sealed class DatabaseInitializer
	{
		/// <summary>
		/// The true flag makes creation thread-safe, so concurrent first reads of Instance get the
		/// same object.
		/// </summary>
		static Lazy<DatabaseInitializer> _instance = new Lazy<DatabaseInitializer>(() => new DatabaseInitializer(), true);
		
		public static DatabaseInitializer Instance { get { return _instance.Value; } }
		
		DatabaseInitializer()
		{
			EnsureTableAttributeNotUsed();
		}
		
		public void InitializeGlobalDB(ISQLiteConnectionProvider connectionProvider)
		{
			var tables = TypesWithAttributeTypes(typeof(GlobalTableAttribute));
			
			using (var connection = connectionProvider.Create(App.Context))
			{
				foreach (var t in tables)
				{
					connection.CreateTable(t);
				}
			}
		}
		
		public void InitializeConferenceDB(ConferenceContext context, ISQLiteConnectionProvider connectionProvider)
		{
			var tables = TypesWithAttributeTypes(typeof(ConferenceTableAttribute));
			
			using (var connection = connectionProvider.Create(context))
			{
				foreach (var t in tables)
				{
					connection.CreateTable(t);
				}
			}
		}
		
		static IEnumerable<Type> TypesWithAttributeTypes(Type attributeType)
		{
    		// An attribute counts only when it is declared on the type itself, not inherited. Only
    		// types in this assembly are found, and the query is lazy, so it runs again each time
    		// it is enumerated.
    		return typeof(DatabaseInitializer).GetTypeInfo().Assembly.GetTypes().Where(t => t.GetCustomAttributes(attributeType, false).Any());
		}
		
		static void EnsureTableAttributeNotUsed()
		{
		}
	}
}
