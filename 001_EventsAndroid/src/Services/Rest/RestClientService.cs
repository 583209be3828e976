using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Network.Rest;
using Events.Net;

namespace Events.Android.Services.Rest
{
    /// <summary>
    /// Sends a request through the registered JSON REST client and decodes the JSON answer.
    /// </summary>
    internal sealed class RestClientService
    {
        /// <summary>
        /// A failed request or an answer that does not decode faults the task.
        /// </summary>
        public Task<MvxDecodedRestResponse<T>> MakeRequestAsync<T>(MvxRestRequest request)
        {
            return Mvx.Resolve<IMvxJsonRestClient>().MakeRequestAsyncFor<T>(request);
        }
    }
}
