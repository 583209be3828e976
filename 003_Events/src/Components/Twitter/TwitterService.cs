using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Events.Logging;

namespace Events.Components.Twitter
{
    /// <summary>
    /// Fetches tweets through the application-signed Twitter API and keeps what it fetched in a
    /// buffer, newest first. Subclasses build the query URLs and pick the parser.
    /// </summary>
    public abstract class TwitterService : ITwitterService
    {
        protected readonly ILogger _logger;
        protected readonly TwitterParser _parser;
        protected readonly string _query;

        private readonly TwitterAuthenticator _authenticator;
        private readonly ManualResetEvent _warmedUp = new ManualResetEvent(true);
        private readonly TweetCache _cache;

        protected TwitterService(ILogger logger, string query)
        {
            _logger = logger;
            _query = query;
            _parser = new TwitterParser(logger);
            _authenticator = new TwitterAuthenticator(logger);
            _cache = new TweetCache(_warmedUp);
        }

        /// <summary>
        /// Parses a response body into tweets, oldest first.
        /// </summary>
        protected abstract Func<string, List<ITweet>> ServiceParseDelegate();

        protected abstract string PrepareOldQuery(string earlierThanId);

        protected abstract string PrepareNewQuery(string since_id);

        /// <summary>
        /// Twitter's max_id is inclusive, so the page ends just before the given id.
        /// </summary>
        protected string maxIdStringParam(string earlierThanId)
        {
            return earlierThanId == null ? string.Empty : "&max_id=" + (UInt64.Parse(earlierThanId) - 1);
        }

        public int BufferCount
        {
            get { return _cache.Cache.Count; }
        }

        /// <summary>
        /// Loads the newest tweets into the buffer in the background; readers of the buffer wait
        /// until it is done.
        /// </summary>
        public void WurmUpCache()
        {
            _warmedUp.Reset();
            Task.Run(async () =>
            {
                try
                {
                    var tweets = await FetchAsync(PrepareNewQuery(null)).ConfigureAwait(false);
                    if (tweets != null)
                    {
                        _cache.Clear();
                        _cache.AddToBegin(tweets);
                    }
                }
                finally
                {
                    _warmedUp.Set();
                }
            });
        }

        public void ClearCache()
        {
            _cache.Clear();
        }

        /// <summary>
        /// Gives the tweets older than the id, newest first, or null when the request failed.
        /// </summary>
        public void FetchOldAsync(string earlierThanId, FetchCallback callback)
        {
            Task.Run(async () =>
            {
                var tweets = await FetchAsync(PrepareOldQuery(earlierThanId)).ConfigureAwait(false);
                if (tweets != null)
                    _cache.AddToEnd(tweets);
                callback(tweets == null ? null : tweets.AsEnumerable().Reverse().ToList());
            });
        }

        /// <summary>
        /// Gives the tweets newer than since_id, newest first, or null when the request failed.
        /// Without since_id the buffer answers when it holds tweets.
        /// </summary>
        public void FetchNewAsync(string since_id, FetchCallback callback)
        {
            Task.Run(async () =>
            {
                if (since_id == null)
                {
                    var buffered = _cache.Cache;
                    if (buffered.Count > 0)
                    {
                        callback(buffered);
                        return;
                    }
                }
                var tweets = await FetchAsync(PrepareNewQuery(since_id)).ConfigureAwait(false);
                if (tweets != null)
                    _cache.AddToBegin(tweets);
                callback(tweets == null ? null : tweets.AsEnumerable().Reverse().ToList());
            });
        }

        private async Task<List<ITweet>> FetchAsync(string query)
        {
            try
            {
                var json = await _authenticator.SendAppSignedRequestAsync(query, CancellationToken.None).ConfigureAwait(false);
                return json == null ? null : ServiceParseDelegate()(json);
            }
            catch (Exception e)
            {
                _logger.Warning("Twitter request failed: {0}", e.Message);
                return null;
            }
        }
    }
}
