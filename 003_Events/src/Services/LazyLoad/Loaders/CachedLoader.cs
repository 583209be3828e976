/*
 * Provides a loader whose Start hands the URL to the IMvxCacheLoader resolved from the Mvx
 * container. It raises Completed when that download task finishes, whatever its outcome. It never
 * reads the inherited local path or file store.
 */
using System.Threading.Tasks;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.CrossCore;
using Events.Services.Update;

namespace Events.Services.LazyLoad.Loaders
{
    /// <summary>
    /// Wrapper intended to delegate download and caching to IMvxCacheLoader
    /// </summary>
    internal class CachedLoader : Loader
    {
        public CachedLoader(string url, string localPath, TaskFactory taskfactory, IMvxFileStore fileStore)
            : base(url, localPath, taskfactory, fileStore)
        { }

        public override void Start()
        {
            var cacheLoader = Mvx.Resolve<IMvxCacheLoader>();

            var downloadTask = cacheLoader.DownloadToCache(Url);

            downloadTask.ContinueWith(result => NotifyCompleted()).ConfigureAwait(false);
        }
    }
}
