/*
 * Supplies storage paths. Local data and bundles share one ".bravodor" folder inside the app's
 * external files directory, which is computed once at construction. The download cache path is
 * read from the external cache directory on each access.
 */
using System.IO;
using Android.App;
using Events.IOC;
using Events.PlatformBridge;

namespace Events.Android.PlatformBridge
{
    [Implementation(Scope = Scope.PerProcess, Lazy = true)]
    public sealed class DroidPathProvider : IPlatformPathProvider
    {
        private readonly string _externalPath;

        public DroidPathProvider()
        {
            _externalPath = Path.Combine(Application.Context.GetExternalFilesDir(null).AbsolutePath, ".bravodor");
        }

        string IPlatformPathProvider.DownloadCachePath
        {
            get { return Application.Context.ExternalCacheDir.AbsolutePath; }
        }

        string IPlatformPathProvider.LocalPath
        {
            get { return _externalPath; }
        }

        string IPlatformPathProvider.BundlePath
        {
            get { return _externalPath; }
        }

        string IPlatformPathProvider.BundleFolder
        {
            // This is a relative folder name, not a full path.
            get { return "bundle"; }
        }
    }
}
