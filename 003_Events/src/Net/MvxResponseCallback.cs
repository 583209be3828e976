/*
 * Binds the base response callback to a response type. It passes the task source and cancellation
 * token through unchanged and adds no behavior of its own.
 */
using System.Threading;
using System.Threading.Tasks;
using Cirrious.MvvmCross.Plugins.Network.Rest;

namespace Events.Net
{
    internal sealed class MvxResponseCallback<TResponse> : BaseMvxResponseCallback<TResponse>
        where TResponse : MvxRestResponse
    {
        public MvxResponseCallback(TaskCompletionSource<TResponse> taskSource, CancellationToken cancellationToken)
            : base(taskSource, cancellationToken)
        {
        }
    }
}
