/*
 * Bootstrap action that has MvvmCross load the Json plugin during setup.
 */
using Cirrious.MvvmCross.Plugins.Json;
using Cirrious.CrossCore.Plugins;

namespace Events.Android.Bootstrap
{
    public class JsonPluginBootstrap : MvxPluginBootstrapAction<PluginLoader> { }
}
