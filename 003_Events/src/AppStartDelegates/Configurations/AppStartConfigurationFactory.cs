/*
 * Builds the start-up configuration and registers it as the IAppStartConfiguration singleton in
 * the MvvmCross container. Each Register method replaces whatever was registered before, so the
 * last call made before start-up decides how the app starts. Reset puts a fresh default instance
 * back.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.Generic;

namespace Events.AppStartDelegates.Configurations
{
    public static class AppStartConfigurationFactory
    {
        public static void RegisterUrlLauncher(string url)
        {
            var configuration = new AppStartConfigurationImpl { UrlLauncher = url };
            Mvx.RegisterSingleton<IAppStartConfiguration>(configuration);
        }

        public static void RegisterNotification(IMvxBundle notificationBundle)
        {
            var configuration = new AppStartConfigurationImpl
            {
                FromNotification = true,
                Bundle = notificationBundle
            };
            Mvx.RegisterSingleton<IAppStartConfiguration>(configuration);
        }

        /// <summary>
        /// Returns a new instance on every read, so callers never share one default object.
        /// </summary>
        internal static IAppStartConfiguration Default
        {
            get { return new AppStartConfigurationImpl(); }
        }

        public static void Register(IDictionary<string, string> @params)
        {
            // Wraps the dictionary in a bundle and leaves FromNotification at its default, which
            // sets this case apart from RegisterNotification.
            var configuration = new AppStartConfigurationImpl { Bundle = new MvxBundle(@params) };
            Mvx.RegisterSingleton<IAppStartConfiguration>(configuration);
        }

        internal static void Reset()
        {
            Mvx.RegisterSingleton<IAppStartConfiguration>(Default);
        }
    }
}
