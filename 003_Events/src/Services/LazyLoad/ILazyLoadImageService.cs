/*
 * Queues image downloads from a URL to a local path, and can group them in a disposable
 * transaction that is committed explicitly.
 */
using System;

namespace Events.Services.LazyLoad
{
    public interface ILazyLoadImageService
    {
        /// <summary>
        /// Defaults: no completion handler, priority 1, no forced download, and not put in cache.
        /// </summary>
        void AddLoadTask(string url, string localPath,
                         EventHandler completeHandler = null,
                         int priority = 1,
                         bool force = false,
                         bool putToCache = false);

        ILoaderTransaction BeginTransaction();
    }

    public interface ILoaderTransaction : IDisposable
    {
        void Commit();
    }
}
