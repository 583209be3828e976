/*
 * Performs Twitter application-only authentication and bearer-signed GET requests over the
 * MvvmCross REST client. The first SendAppSignedRequestAsync call posts the consumer credentials
 * to the token endpoint and caches the returned bearer token in a field. It then calls itself so
 * the query goes through the bearer-authorized GET branch, and later calls reuse the cached token.
 * Both request kinds pass through MakeCancelledRequestAsync, which merges the client's success and
 * error callbacks and the cancellation token into one awaitable string. Failures are logged,
 * broadcast as a TwitterRequestFailed notification, and end as a null result, except when the
 * token request is cancelled.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Network.Rest;
using Events.Logging;
using Events.Properties;
using Events.Utils;
using Newtonsoft.Json.Linq;

namespace Events.Components.Twitter
{
    class TwitterAuthenticator
    {
        const string GetCredentinalsPostData = "grant_type=client_credentials";

        readonly ILogger _logger;
        /// <summary>
        /// Cached bearer token. It is null until the first token request succeeds, and nothing in
        /// this class clears it afterwards.
        /// </summary>
        string bearer;

        public TwitterAuthenticator(ILogger logger)
        {
            _logger = logger;
        }

        #region Internal methods

        /// <summary>
        /// A client is resolved from the MvvmCross container on each call rather than held in a
        /// field.
        /// </summary>
        private IMvxRestClient CreateRestClient()
        {
            return Mvx.Resolve<IMvxRestClient>();
        }

        private IMvxJsonRestClient CreateJsonRestClient()
        {
            return Mvx.Resolve<IMvxJsonRestClient>();
        }

        private async Task<string> SendPostRequestAsync(string authorizationData, CancellationToken cancellationToken)
        {
            const string url = "https://api.twitter.com/oauth2/token";
            // The body is the fixed form field, encoded as ASCII bytes and written to the request
            // stream.
            var data = Encoding.GetEncoding("ASCII").GetBytes(GetCredentinalsPostData);
            var request = new MvxStreamRestRequest(
                url,
                (s) =>
                {
                    s.Write(data, 0, data.Length);
                },
                "POST");

            // Basic scheme, using the base64 "key:secret" value built by the caller.
            request.Headers.Add("Authorization", "Basic " + authorizationData);
            request.ContentType = "application/x-www-form-urlencoded;charset=UTF-8";
            var res = await MakeCancelledRequestAsync(request, cancellationToken);
            return res;
        }

        private async Task<string> SendGetRequestAsync(string authorizationData, string query, CancellationToken cancellationToken)
        {
            var request = new MvxRestRequest(query, "GET");
            // The caller passes the whole header value, including the "Bearer " scheme.
            request.Headers.Add("Authorization", authorizationData);
            var res = await MakeCancelledRequestAsync(request, cancellationToken);
            return res;
        }

        private async Task<string> MakeCancelledRequestAsync(MvxRestRequest request, CancellationToken cancellationToken)
        {
            // Bridges the callback API to a task. Success, error and cancellation each try to
            // complete the same source, and the Try* calls let the first one win while later ones
            // are ignored.
            var taskSource = new TaskCompletionSource<string>();
            // The registration is disposed once the task finishes, so a later cancel no longer
            // touches this request.
            using (cancellationToken.Register(()=>taskSource.TrySetCanceled()))
            {
                var client = this.CreateRestClient();
                client.MakeRequest<MvxStreamRestResponse>(
                    request,
                    (resp) => OnRepsponse(resp, taskSource),
                    (err) => OnError(err, taskSource));
                return await taskSource.Task.ConfigureAwait(false);
            }
        }

        private void OnRepsponse(MvxStreamRestResponse response, TaskCompletionSource<string> taskSource)
        {
            var res = response.ReadToEnd();
            taskSource.TrySetResult(res);
        }

        private void OnError(Exception ex, TaskCompletionSource<string> taskSource)
        {
            _logger.Error(String.Format("Failed to make request: {0}\nStack trace: {1}", ex.Message, ex.StackTrace));
            // Besides faulting the task, each failure is broadcast through the notification
            // center, with this object as sender and no payload.
            Mvx.Resolve<NotificationCenter>().PostNotification(this, StandartNotificationsList.TwitterRequestFailed, null);
            taskSource.TrySetException(ex);
        }
        #endregion

        /*
         * http://dev.twitter.com/docs/auth/application-only-auth
         */
        public async Task<string> SendAppSignedRequestAsync(string query, CancellationToken cancellationToken)
        {
            _logger.Debug("SendAppSignedRequestAsync start");
            string json = null;
            
            if (bearer == null)
            {
                //http://dev.twitter.com/docs/auth/application-only-auth
                //http://dev.twitter.com/docs/auth/authorizing-request
                var key = Resources.Twitter_OAuthConsumerKey + ":" + Resources.Twitter_ConsumerSecret;
                // Consumer key and secret are joined as "key:secret" and base64-encoded from ASCII
                // bytes, the form the Basic header expects.
                var base64EncodedKey = Convert.ToBase64String(Encoding.GetEncoding("ASCII").GetBytes(key));

                try
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var content = await SendPostRequestAsync(base64EncodedKey, cancellationToken);
                    if (content != null)
                    {
                        var jObj = JObject.Parse(content);
                        JToken token;
                        jObj.TryGetValue("access_token", out token);
                        // The token is stored first, so the recursive call below takes the GET
                        // branch instead of requesting a token again.
                        bearer = token.ToString();
                        cancellationToken.ThrowIfCancellationRequested();
                        json = await SendAppSignedRequestAsync(query, cancellationToken);
                    }
                } 
                catch(TaskCanceledException)
                {
                    // Cancellation of the awaited request surfaces as TaskCanceledException from
                    // the task source and is rethrown. Other errors are logged and turned into
                    // null.
                    _logger.Debug("SendAppSignedRequestAsync cacnelled");
                    throw;
                }
                catch (Exception e)
                {
                    _logger.Warning("SendAppSignedRequestAsync: ex: {0}", e.Message);
                    _logger.Warning("SendAppSignedRequestAsync: ex: {0}", e.ToString());
                    json = null;
                }
            }
            else 
            {
                try
                {
                    // Any exception here, including one from cancellation, is logged and yields
                    // null.
                    json = await SendGetRequestAsync("Bearer " + bearer, query, cancellationToken);
                }
                catch (Exception e)
                {
                    _logger.Warning("SendAppSignedRequestAsync: SendGetRequestAsync ex: {0}", e.Message);
                    _logger.Warning("SendAppSignedRequestAsync: SendGetRequestAsync ex: {0}", e.ToString());
                    json = null;
                }
            }
            return json;
        }
    }
}
