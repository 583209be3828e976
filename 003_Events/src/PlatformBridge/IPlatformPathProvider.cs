/*
 * Gives the local, bundle, bundle folder and download cache paths.
 */
namespace Events.PlatformBridge
{
    public interface IPlatformPathProvider
    {
        string LocalPath { get;  }

        string BundlePath { get; }

        string BundleFolder { get;  }

        string DownloadCachePath { get; }
    }
}
