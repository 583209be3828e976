/*
 * A synchronization context that runs posted and sent callbacks as tasks on a scheduler created
 * with a concurrency limit of 1. Post returns immediately, and Send blocks until its callback
 * finishes.
 */
using System;
using System.Threading;
using Events.Logging;

namespace Events.Services.Update
{
	internal sealed class UpdateExecuteContext : SynchronizationContext
	{
		private readonly System.Threading.Tasks.TaskFactory _taskFactory;

		private readonly ILogger _logger;

		public UpdateExecuteContext()
		{
			var scheduler = new LimitedConcurrencyLevelTaskScheduler(1);
			_taskFactory = new System.Threading.Tasks.TaskFactory(scheduler);
			_logger = LoggerFactory.Create<UpdateExecuteContext>();
		}

		private Action<object> WrapCallback(SendOrPostCallback callback)
		{
			return state =>
			{
				try
				{
					callback(state);	
				}
				catch (Exception ex)
				{
					_logger.Warning("Failed to execute action: {0}", ex);
					// Rethrowing faults the task. For Post nothing waits on that task; for Send,
					// Wait rethrows the error wrapped in an AggregateException.
					throw;
				}
			};
		}

		public override void Post(SendOrPostCallback d, object state)
		{
			_taskFactory.StartNew(WrapCallback(d), state);
		}

		public override void Send(SendOrPostCallback d, object state)
		{
			_taskFactory.StartNew(WrapCallback(d), state).Wait();
		}
	}
}
