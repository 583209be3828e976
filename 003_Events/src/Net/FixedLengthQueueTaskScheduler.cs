using System;
using System.Threading;
using System.Threading.Tasks;

namespace Events.Net
{
    /// <summary>
    /// Runs its tasks one at a time and holds at most length of them, running or waiting; a task
    /// queued beyond that is refused (StartNew throws TaskSchedulerException).
    /// </summary>
    internal sealed class FixedLengthQueueTaskScheduler : LimitedConcurrencyLevelTaskScheduler
    {
        private readonly int _length;
        private int _held;

        public FixedLengthQueueTaskScheduler(int length) : base(1)
        {
            _length = length;
        }

        protected override void QueueTask(Task task)
        {
            if (Interlocked.Increment(ref _held) > _length)
            {
                Interlocked.Decrement(ref _held);
                throw new InvalidOperationException("At most " + _length + " tasks may be queued");
            }
            task.ContinueWith(t => Interlocked.Decrement(ref _held), CancellationToken.None,
                TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
            base.QueueTask(task);
        }
    }
}
