using System;
using Android.App;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Plugins.DownloadCache.Droid;

namespace Events.Android
{
    /// <summary>
    /// The configuration Setup gives each plugin; null leaves a plugin's defaults.
    /// </summary>
    internal static class MvxPluginConfigurationFactory
    {
        public static IMvxPluginConfiguration CreateConfiguration(Type plugin)
        {
            if (plugin == typeof(Plugin))
            {
                // The image cache lives in the download cache folder, under the name its index
                // file starts with ("images_CacheIndex.txt", which AndroidCacheInitializer seeds).
                return new MvxDownloadCacheConfiguration
                {
                    CacheName = "images",
                    CacheFolderPath = Application.Context.ExternalCacheDir.AbsolutePath,
                    MaxFiles = 500,
                    MaxFileAge = TimeSpan.FromDays(30),
                    MaxInMemoryFiles = 30,
                    MaxInMemoryBytes = 4 * 1024 * 1024,
                    MaxConcurrentDownloads = 10
                };
            }
            return null;
        }
    }
}
