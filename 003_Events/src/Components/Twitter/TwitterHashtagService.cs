/*
 * Supplies the search-specific pieces to TwitterService: the hashtag parser, plus search URLs for
 * newer and older tweets built around the configured query.
 */
using System;
using System.Collections.Generic;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.Plugins.Network.Reachability;
using Events.Logging;

namespace Events.Components.Twitter
{
    internal class TwitterHashtagService : TwitterService, ITwitterHashtagService, ITwitterService
    {
        public TwitterHashtagService(ILogger logger, string query)
            : base(logger, query)
        {

        }

        protected override Func<string, List<ITweet>> ServiceParseDelegate()
        {
            return _parser.ParseByHashtag;
        }

        protected override string PrepareOldQuery(string earlierThanId)
        {
            // The older-tweets query passes the id through maxIdStringParam and appends the
            // result.
            string maxId = maxIdStringParam(earlierThanId);
            return PrepareQuery(_query, maxId);
        }

        protected override string PrepareNewQuery(string since_id)
        {
            var sinceIdParam = string.Empty;
            if (since_id != null)
            {
                // Parsing the id as an unsigned 64-bit number checks that it is numeric; "42"
                // yields "&since_id=42", and a null id adds nothing.
                ulong id = UInt64.Parse(since_id);
                sinceIdParam = "&since_id=" + id;
            }
            return PrepareQuery(_query, sinceIdParam);
        }

        private string PrepareQuery(string tag, string addition)
        {
            var query = new System.Text.StringBuilder();
            query.Append("https://api.twitter.com/1.1/search/tweets.json?");
            // The '#' is percent-encoded so the URL does not treat it as a fragment marker; "#evt"
            // becomes "q=%23evt", followed by the addition and "&result_type=recent".
            tag = tag.Replace("#", "%23");
            query.Append(String.Format("q={0}", tag));
            query.Append(addition);
            query.Append("&result_type=recent");
            return query.ToString();
        }
    }
}
