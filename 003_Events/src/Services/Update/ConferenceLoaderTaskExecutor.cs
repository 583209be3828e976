/*
 * Hands out task factories that all share one scheduler instance, so tasks started through them go
 * through the same FixedLengthQueueTaskScheduler built with the value 2.
 */
using System.Threading;
using System.Threading.Tasks;
using Events.Net;

namespace Events.Services.Update
{
    [System.Diagnostics.DebuggerTypeProxy(typeof(DebugView))]
    internal sealed class ConferenceLoaderTaskExecutor : IConferenceLoaderTaskExecutor
    {
        readonly TaskScheduler _scheduler = new FixedLengthQueueTaskScheduler(2);
        
        
        /// <summary>
        /// HideScheduler makes tasks created inside these tasks see the default scheduler as
        /// current instead of this one; a new factory is built on each access.
        /// </summary>
        public TaskFactory TaskFactory
        {
            // HACK: http://stackoverflow.com/questions/9093645/c-sharp-custom-task-factory-only-schedules-one-task-and-blocks
            get { return new TaskFactory(default(CancellationToken), TaskCreationOptions.HideScheduler, TaskContinuationOptions.HideScheduler, _scheduler); }
        }


        // ReSharper disable once InconsistentNaming
        sealed class DebugView
        {
            private readonly ConferenceLoaderTaskExecutor _model;


            public DebugView(ConferenceLoaderTaskExecutor model)
            {
                _model = model;
            }


            public TaskScheduler Scheduler
            {
                get { return _model._scheduler; }
            }
        }
    }
}
