/*
 * Empty subclass; its MvvmCross base type loads the Sqlite plugin's loader during bootstrap.
 */
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;

namespace Events.Bootstrap
{
	public class SqlitePluginBootstrap
		: MvxPluginBootstrapAction<PluginLoader>
	{
	}
}
