// Stand-in for MvvmCross 3's Cirrious.CrossCore.Plugins: plugin loaders (each plugin namespace's PluginLoader.Instance), plugin configuration and bootstrap actions.
using Cirrious.CrossCore.Platform;

namespace Cirrious.CrossCore.Plugins
{
    public interface IMvxPluginLoader
    {
        void EnsureLoaded();
    }

    public interface IMvxPluginConfiguration
    {
    }

    // Base of each plugin's PluginLoader: Load runs once per loader type and IoC container (MvvmCross keeps the loaded
    // plugins in the container's plugin manager), however often EnsureLoaded is called.
    public abstract class MvxPluginLoader<TSelf> : IMvxPluginLoader where TSelf : MvxPluginLoader<TSelf>, new()
    {
        public static readonly TSelf Instance = new TSelf();
        private static readonly object Gate = new object();
        private static object _loadedInto;

        public void EnsureLoaded()
        {
            lock (Gate)
            {
                var container = Core.MvxSingleton<IoC.IMvxIoCProvider>.Instance;
                if (_loadedInto == container)
                    return;
                _loadedInto = container;
            }
            Load();
        }

        protected virtual void Load()
        {
        }

        // Registers the plugin's portable service unless a platform part has already registered its own.
        protected static void RegisterUnlessPresent<TInterface>(System.Func<TInterface> constructor)
        {
            if (!Mvx.CanResolve<TInterface>())
                Mvx.RegisterSingleton<TInterface>(constructor);
        }
    }

    // Run by the platform setup's bootstrap step: loads the named plugin.
    public class MvxPluginBootstrapAction<TPluginLoader> : IMvxBootstrapAction where TPluginLoader : IMvxPluginLoader, new()
    {
        public virtual void Run()
        {
            new TPluginLoader().EnsureLoaded();
        }
    }
}
