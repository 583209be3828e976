using System;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.MvvmCross.Plugins.Network.Rest;

namespace Events.Net
{
    /// <summary>
    /// Turns the success and error callbacks of a REST call into the outcome of a task; once the
    /// token is cancelled the task is cancelled and later callbacks are ignored.
    /// </summary>
    internal abstract class BaseMvxResponseCallback<TResponse>
        where TResponse : MvxRestResponse
    {
        private readonly TaskCompletionSource<TResponse> _taskSource;
        private readonly CancellationToken _cancellationToken;

        protected BaseMvxResponseCallback(TaskCompletionSource<TResponse> taskSource, CancellationToken cancellationToken)
        {
            _taskSource = taskSource;
            _cancellationToken = cancellationToken;
            cancellationToken.Register(() => taskSource.TrySetCanceled());
        }

        public virtual void OnSuccess(TResponse response)
        {
            if (!_cancellationToken.IsCancellationRequested)
                _taskSource.TrySetResult(response);
        }

        public virtual void OnError(Exception error)
        {
            if (!_cancellationToken.IsCancellationRequested)
                _taskSource.TrySetException(error);
        }
    }
}
