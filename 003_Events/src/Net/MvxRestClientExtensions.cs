/*
 * Wraps the callback-based REST calls in tasks. Each call builds a TaskCompletionSource and passes
 * a response callback's OnSuccess and OnError to the client. It ties the token both to the
 * callback, which cancels the task, and to the request's Abort.
 */
using System.Threading;
using System.Threading.Tasks;
using Cirrious.MvvmCross.Plugins.Network.Rest;

namespace Events.Net
{
    /// <summary>
    /// Task forms of the callback-based MvvmCross REST calls, completed through the response callbacks.
    /// </summary>
    public static class MvxRestClientExtensions
    {
        public static Task<MvxStreamRestResponse> MakeStreamRequestAsync(this IMvxRestClient client, MvxRestRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            var taskSource = new TaskCompletionSource<MvxStreamRestResponse>();
            var callback = new MvxStreamResponseCallback(taskSource, cancellationToken);
            var abortable = client.MakeRequest(request, callback.OnSuccess, callback.OnError);
            // Registered after the request starts. An already cancelled token runs Abort at once,
            // and the callback's own registration has already cancelled the task.
            cancellationToken.Register(abortable.Abort);
            return taskSource.Task;
        }

        public static Task<MvxDecodedRestResponse<T>> MakeRequestAsyncFor<T>(this IMvxJsonRestClient client, MvxRestRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            var taskSource = new TaskCompletionSource<MvxDecodedRestResponse<T>>();
            var callback = new MvxResponseCallback<MvxDecodedRestResponse<T>>(taskSource, cancellationToken);
            var abortable = client.MakeRequestFor<T>(request, callback.OnSuccess, callback.OnError);
            cancellationToken.Register(abortable.Abort);
            return taskSource.Task;
        }
    }
}
