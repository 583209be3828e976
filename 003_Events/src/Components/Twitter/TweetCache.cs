/*
 * Holds an ordered list of tweets guarded by a private lock, with readers gated by a
 * ManualResetEvent. The Cache getter blocks until that event is signalled, then returns a copy
 * taken under the lock, so callers can enumerate it while other threads add; AddToBegin, AddToEnd,
 * Add and Clear change the list in place under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Events.Analytics;
using Events.Extensions;
using Events.Logging;
using System.Net.Http;
using Events.Utils;
using Newtonsoft.Json;
using Cirrious.CrossCore;
using System.Linq;

namespace Events.Components.Twitter
{
    public class TweetCache
    {
        #region fields
        private IList<ITweet> _cache;
        private readonly ManualResetEvent _resultAwaiter;
        object locker = new object();
        #endregion

        public TweetCache(ManualResetEvent resultAwaiter)
        {
            _cache = new List<ITweet>();
            _resultAwaiter = resultAwaiter;
        }

        /// <summary>
        /// This constructor uses an already signalled awaiter, so reading Cache does not block.
        /// </summary>
        public TweetCache(ICollection<ITweet> tweets)
        {
            _cache = new List<ITweet>();
            _resultAwaiter = new ManualResetEvent(true);
            int index = 0;
            lock (locker)
            {
                foreach (var tw in tweets)
                {
                    _cache.Insert(index, tw);
                    index++;
                }
            }
        }

        public IList<ITweet> Cache
        {
            get
            {
                // With the first constructor this blocks until the owner signals the event; Set
                // afterwards leaves it signalled for later readers.
                _resultAwaiter.WaitOne();
                List<ITweet> result;
                lock (locker)
                {
                    result = _cache.ToList();
                }
                _resultAwaiter.Set();
                return result;
            }
            internal set { _cache = value; }
        }

        public void AddToBegin(IList<ITweet> tweets)
        {
            lock (locker)
            {
                foreach (var tw in tweets)
                {
                    // Each tweet goes to index 0, so the batch ends up reversed at the front: [a,
                    // b, c] gives c, b, a, then the older items.
                    _cache.Insert(0, tw);
                }
            }
        }

        public void AddToEnd(IList<ITweet> tweets)
        {
            lock (locker)
            {
                // Because of the reversal, [a, b, c] is appended as c, b, a, whereas Add keeps the
                // given order.
                foreach (var tw in tweets.Reverse())
                {
                    _cache.Add(tw);
                }
            }
        }

        public void Add(IList<ITweet> tweets)
        {
            lock (locker)
            {
                foreach (var tw in tweets)
                {
                    _cache.Add(tw);
                }
            }
        }

        public void Clear()
        {
            // Clears under the lock.
            lock (locker)
            {
                _cache.Clear();
            }
        }
    }
}
