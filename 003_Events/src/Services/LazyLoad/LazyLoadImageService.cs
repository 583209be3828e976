/*
 * Downloads images in the background by holding loaders in a priority heap and starting them as
 * slots allow, with their work run on a task scheduler limited to ten concurrent tasks.
 * AddLoadTask either changes the priority of a loader already queued for the same local path or
 * creates and enqueues a new one, then calls NotifyQueueChanged to dequeue and start loaders.
 * Completion of any loader created here calls back into NotifyQueueChanged, so the queue keeps
 * draining as work finishes. A transaction sets a shared flag that makes NotifyQueueChanged return
 * at once, which lets callers enqueue a batch and start it on Commit.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Events.IOC;
using Cirrious.MvvmCross.Plugins.File;
using Events.Logging;
using Events.Services.LazyLoad.Loaders;
using Events.Utils;

namespace Events.Services.LazyLoad
{
	[Implementation(Lazy = true, Scope = Scope.Singleton)]
	class LazyLoadImageService : ILazyLoadImageService
	{
	    private const int MaxPrallelloaders = 10;
	    private readonly LimitedConcurrencyLevelTaskScheduler _scheduler;
	    private readonly TaskFactory _loadTaskFactory;
        
        private readonly HeapPriorityQueue<ILoader> _loadersQueue = new HeapPriorityQueue<ILoader>(200);
        private readonly IMvxFileStore _fileStore;
        private readonly object _notiyQueueChangedLocker = new object();
        private readonly object _loadersStartedLock = new object();
        private readonly ILogger _logger;

        private volatile bool _notifyQueueLocked;
        private volatile bool _inTransaction;
        private volatile int _loadersStarted;

        public LazyLoadImageService(IMvxFileStore fileStore, ILogger logger)
		{
            _fileStore = fileStore;
		    _scheduler = new LimitedConcurrencyLevelTaskScheduler(MaxPrallelloaders);
		    _loadTaskFactory = new TaskFactory(_scheduler);
		    _logger = logger;
		}

        /// <summary>
        /// Duplicates are matched by localPath. If a loader for that path is still waiting in the
        /// queue, only its priority changes, and this call's url, handler, force and putToCache
        /// arguments are dropped. Loaders that were already dequeued and started are not found, so
        /// the same path can be queued again.
        /// </summary>
        public void AddLoadTask(string url, string localPath, EventHandler completeHandler = null, int priority = 1, bool force = false, bool putToCache = false)
        {
            if (UpdateTaskPriority(localPath, priority))
                return;
            var loader = CreateLoader(url, localPath, force, putToCache);
            loader.Priority = priority;
            if (completeHandler != null)
                loader.Completed += completeHandler;
            lock (_loadersQueue)
            {
                _loadersQueue.Enqueue(loader, priority);
            }
            NotifyQueueChanged();
        }
        bool UpdateTaskPriority(string localPath, int priority)
        {
            var updated = false;
            lock (_loadersQueue)
            {
                var loader = _loadersQueue.FirstOrDefault(l => l.LocalPath == localPath);
                if (loader != null)
                {
                    _loadersQueue.UpdatePriority(loader, priority);
                    loader.Priority = priority;
                    updated = true;
                    _logger.Debug("Priority updated for task {0} to value {1}",localPath,priority);
                }

            }
            return updated;
        }
        /// <summary>
        /// The transaction state is a single flag, not a count, so with two open transactions the
        /// first Commit or Dispose ends suppression for both.
        /// </summary>
        public ILoaderTransaction BeginTransaction()
        {
            lock (_notiyQueueChangedLocker)
            {
                _inTransaction = true;
            }
            return new Transaction(this);
        }
        /// <summary>
        /// Only one thread drains the queue at a time. Other callers wait on the monitor until the
        /// current drainer clears _notifyQueueLocked and pulses, then each drains in turn.
        /// </summary>
        void NotifyQueueChanged()
        {
            lock (_notiyQueueChangedLocker)
            {
                if (_inTransaction)
                    return;
                while (_notifyQueueLocked)
                    Monitor.Wait(_notiyQueueChangedLocker);
                _notifyQueueLocked = true;
            }
            try
            {
                while (_loadersQueue.Count > 0 && _loadersStarted <= MaxPrallelloaders)
                {
                    ILoader loader = null;
                    lock (_loadersQueue)
                        loader = _loadersQueue.Dequeue();
                    if (loader != null)
                    {
                        loader.Start();
                        lock (_loadersStartedLock)
                        {
                            _loadersStarted++;
                        }
                    }
                }
            }
            finally
            {
                // Runs even if Start throws, so waiting callers are released instead of blocking
                // forever.
                lock (_notiyQueueChangedLocker)
                {
                    _notifyQueueLocked = false;
                    Monitor.PulseAll(_notiyQueueChangedLocker);
                }

            }
        }
		ILoader CreateLoader( string url, string localPath, bool force, bool putToCache )
        {
            var loader = LoaderFactory.CreateLoader(url, localPath, _loadTaskFactory, _fileStore, force,putToCache);
            loader.Completed += OnLoaderCompleted;
            return loader;
        }
        /// <summary>
        /// Subscribed to every loader that CreateLoader builds, so each finished download triggers
        /// another pass over the queue.
        /// </summary>
        void OnLoaderCompleted(object sender, EventArgs e)
        {
            NotifyQueueChanged();
            lock (_loadersStartedLock)
            {
                _loadersStarted--;
            }
        }
        void OnLoaderDisposed(object sender, EventArgs e)
        {
            var loader = sender as ILoader;
            loader.Completed -= OnLoaderCompleted;
        }

        class Transaction : ILoaderTransaction
        {
            private readonly LazyLoadImageService _service;

            public Transaction(LazyLoadImageService service)
            {
                _service = service;
            }
            void ILoaderTransaction.Commit()
            {
                lock (_service._notiyQueueChangedLocker)
                {
                    _service._inTransaction = false;
                    _service.NotifyQueueChanged();
                }
            }
            void IDisposable.Dispose()
            {
                // Disposing without Commit clears the flag but starts nothing. Loaders queued
                // during the transaction wait until the next AddLoadTask call or loader
                // completion.
                if (_service._inTransaction)
                {
                    lock (_service._notiyQueueChangedLocker)
                    {
                        _service._inTransaction = false;
                    }
                }
            }
        }
	}
}
