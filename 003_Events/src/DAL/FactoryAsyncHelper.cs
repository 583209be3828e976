/*
 * Bundles a TaskFactory running on a LimitedConcurrencyLevelTaskScheduler, which gets the threads
 * count, with a cancellation source that callers read through CancellationToken and that Cancel
 * swaps out.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Events.DAL
{
    internal sealed class FactoryAsyncHelper
    {
        private readonly TaskFactory _taskFactory;

        private CancellationTokenSource _cancellationTokenSource;

        public FactoryAsyncHelper(Int32 threads)
        {
            _cancellationTokenSource = new CancellationTokenSource();
            var scheduler = new LimitedConcurrencyLevelTaskScheduler(threads);
            _taskFactory = new TaskFactory(scheduler);
        }

        public CancellationToken CancellationToken
        {
            get { return _cancellationTokenSource.Token; }
        }

        public TaskFactory TaskFactory
        {
            get { return _taskFactory; }
        }

        /// <summary>
        /// Cancels and disposes the current source and then installs a new one. Tokens read before
        /// the call stay canceled, so later work must read CancellationToken again.
        /// </summary>
        public void Cancel()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();
        }
    }
}
