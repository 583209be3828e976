/*
 * Picks a loader kind. When putToCache is true it builds a CachedLoader, which receives no
 * forceDownload flag. Otherwise it builds a plain Loader with forceDownload passed through. Both
 * kinds get the same task factory and file store.
 */
using Cirrious.MvvmCross.Plugins.File;
using System.Threading.Tasks;

namespace Events.Services.LazyLoad.Loaders
{
    internal static class LoaderFactory
    {
        public static ILoader CreateLoader(string url, string localPath, TaskFactory taskFactory, IMvxFileStore fileStore, bool forceDownload = false, bool putToCache = false)
        {
            ILoader loader;
            if (putToCache)
            {
                loader = new CachedLoader(url, localPath, taskFactory, fileStore);
            }
            else
            {
                loader = new Loader(url, localPath, taskFactory, fileStore, forceDownload);
            }

            return loader;
        }
    }
}
