/*
 * Turns a callback-based HTTP GET through the resolved IMvxRestClient into a Task<string>.
 * StartAsync builds the request with any headers and cookies, stores a fresh TaskCompletionSource
 * and a stopwatch, and hands OnSuccess and OnFail to the client as callbacks. Those callbacks
 * complete the task with the response body or the exception, or mark it canceled once the token
 * has fired. A token registration aborts the in-flight request, so cancellation reaches both the
 * network call and the returned task.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Events.Logging;
using Events.Utils;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Plugins.Network.Rest;

namespace Events
{
    [Obsolete("Use IMvxRestClient or IMvxJsonRestClient instead")]
    public class AsyncStringRequest
    {
        private static readonly ILogger _logger = LoggerFactory.Create("REST");

        private CancellationToken _cancellationToken;

        private readonly Uri _uri;

        /// <summary>
        /// Replaced on each StartAsync call; OnSuccess and OnFail complete whichever source is
        /// stored here when they run.
        /// </summary>
        private TaskCompletionSource<string> _taskSource;
        private MvxStopWatch _stopWatch;

        public AsyncStringRequest(Uri uri, CancellationToken cancellationToken)
        {
            _uri = uri;
            _cancellationToken = cancellationToken;
        }

        public AsyncStringRequest(string url, CancellationToken cancellationToken)
            : this(new Uri(url), cancellationToken)
        {
        }

        public AsyncStringRequest(string url)
            : this(url, System.Threading.CancellationToken.None)
        {
        }        
        
        public AsyncStringRequest(Uri uri)
            : this(uri, System.Threading.CancellationToken.None)
        {
        }

        /// <summary>
        /// Lazy defers the container lookup until the first request, so the class can be loaded
        /// before IMvxRestClient is registered.
        /// </summary>
        private static readonly Lazy<IMvxRestClient> _restClientHolder = new Lazy<IMvxRestClient>(Mvx.Resolve<IMvxRestClient>);
        private static IMvxRestClient RestClient { get { return _restClientHolder.Value; } }

        public static Task<string> StartNew(string url)
        {
            var request = new AsyncStringRequest(url);
            return request.StartAsync();
        }

        public static Task<string> StartNew(Uri uri)
        {
            var request = new AsyncStringRequest(uri);
            return request.StartAsync();
        }

        public Task<string> StartAsync(IDictionary<string, string> headers = null, IDictionary<string,string> cookies = null)
        {
            // Disposed in OnSuccess or OnFail, so the timing spans the whole request.
            _stopWatch = MvxStopWatch.CreateWithTag(GetType().Name, "StartAsync with url: {0}", _uri);

            // An already-canceled token throws OperationCanceledException to the caller right
            // here, before any request is built; no task is returned.
            _cancellationToken.ThrowIfCancellationRequested();

            var request = new MvxRestRequest(_uri, "GET", "application/json", null);

            if (headers != null)
            {
                foreach (var header in headers)
                {
                    request.Headers.Add(header.Key, header.Value); 
                }
            }
            if (cookies != null)
            {
                // Each cookie is bound to _uri, so the container only sends it with requests to
                // that address.
                request.CookieContainer = new CookieContainer();
                foreach (var cookie in cookies)
                {
                    request.CookieContainer.Add(_uri, new Cookie(cookie.Key, cookie.Value));
                }
            }

            _taskSource = new TaskCompletionSource<string>();

            var req = RestClient.MakeRequest(request, OnSuccess, OnFail);              
            // The abort callback lives for the token's lifetime; if the token is already canceled,
            // Register runs it immediately.
            _cancellationToken.Register (() => req.Abort ());

            return _taskSource.Task;
        }

        private void OnSuccess(MvxStreamRestResponse response)
        {
            _logger.Verbose("[success {0}]", _uri);

            // An abort caused by the token usually shows up as a failure, so checking the token
            // here turns it into a canceled task instead of a faulted one.
            if (!_cancellationToken.IsCancellationRequested)
            {
                // ReadToEnd reads the whole response stream into one string.
                _taskSource.SetResult(response.ReadToEnd());
            } else {
                _taskSource.TrySetCanceled ();
            }

            _stopWatch.Dispose();
        }

        private void OnFail(Exception obj)
        {
            _logger.Verbose("[failed: {0}]\n[{1}]", _uri, obj.Message);
            if (!_cancellationToken.IsCancellationRequested)
            {
                _taskSource.SetException(obj);
            } else {
                _taskSource.TrySetCanceled ();
            }
            _stopWatch.Dispose();
        }
    }
}
