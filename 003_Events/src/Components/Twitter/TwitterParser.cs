/*
 * Turns Twitter JSON responses into ITweet lists. A timeline response is a bare array, while a
 * search response wraps the array in "statuses". Each element goes through ParseTweet, which
 * deserializes a Tweet and then overwrites its timestamp and text. Each resulting list is reversed
 * from the response order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Events.Logging;
using Newtonsoft.Json.Linq;

namespace Events.Components.Twitter
{
    public class TwitterParser
    {
        /// <summary>
        /// Format of created_at: weekday, month, day, time, UTC offset, then year.
        /// </summary>
        const string TweetDateFormat = "ddd MMM dd HH:mm:ss zzzz yyyy";

        private readonly ILogger _logger;

        public TwitterParser(ILogger logger)
        {
            _logger = logger;
        }

        public TwitterParser()
        {
            _logger = LoggerFactory.Create<TwitterParser>();
        }
        public List<ITweet> ParseByTimeline(string data)
        {
            return ParseTimelineLazy (data).ToList();
        }

        public List<ITweet> ParseByHashtag(string data)
        {
            return ParseHashtagLazy (data).ToList();
        }

        public IEnumerable<ITweet> ParseTimelineLazy(string data)
        {
            var obj = JToken.Parse(data);
            return (from js in obj
                select ParseTweet(js)).Reverse();
        }

        /*
         * json msg format: 
         * { 
         *   "statuses": [{ "text": "....", "created_at":"....",....},...],
         *   ...
         * }
         */
        public IEnumerable<ITweet> ParseHashtagLazy(string data)
        {
            try 
            {
                var obj = JObject.Parse(data);
                JToken statuses;
                if (!obj.TryGetValue("statuses", out statuses))
                {
                    // This is caught just below, so a missing key ends as a logged error and an
                    // empty list.
                    throw new TwitterException("No token statuses in received data");
                }
                return (from js in statuses
                select ParseTweet(js)).Reverse();
            }
            catch(Exception e)
            {
                _logger.Error("Exception: " + e);
                return new ITweet[]{};
            }
        }

        public ITweet ParseTweet(string tweet)
        {
            return ParseTweet(JToken.Parse(tweet));
        }

        private ITweet ParseTweet(JToken jtweet)
        {
            var date = jtweet.Value<string>("created_at");
            var res = jtweet.ToObject<Tweet>();
            // Parsing uses the invariant culture so that English day and month names parse in any
            // locale, and the result is converted to UTC.
            res.Timestamp = DateTime.ParseExact(date, TweetDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            JToken retweetedToken = jtweet["retweeted_status"];
            if (retweetedToken != null)
            {
                // For a retweet, the text is rebuilt from the original tweet as "RT @author:
                // text"; author "abc" with text "hi" gives "RT @abc: hi".
                res.Text = String.Format("RT @{0}: {1}", retweetedToken["user"].Value<string>("screen_name"), retweetedToken["text"].Value<string>());
            } else 
            {
                res.Text = jtweet.Value<string>("text");
            }
            return res;
        }
    }
}
