/*
 * Points the shared Twitter fetching and buffering at one account's user timeline. The base
 * class's query is the screen name. Newer pages add a since_id bound and older pages add the
 * base's max_id bound, and the responses go to the parser's timeline reader.
 */
using System;
using System.Collections.Generic;
using Events.Logging;

namespace Events.Components.Twitter
{
    /// <summary>
    /// Tweets of one account, from its user timeline.
    /// </summary>
    internal class TwitterTimelineService : TwitterService, ITwitterTimelineService
    {
        public TwitterTimelineService(ILogger logger, string user)
            : base(logger, user)
        {
        }

        protected override Func<string, List<ITweet>> ServiceParseDelegate()
        {
            return _parser.ParseByTimeline;
        }

        protected override string PrepareOldQuery(string earlierThanId)
        {
            return PrepareQuery(maxIdStringParam(earlierThanId));
        }

        protected override string PrepareNewQuery(string since_id)
        {
            // Parsing the id as UInt64 throws for a non-numeric since_id before any request is
            // sent; a valid id is written back as the same number.
            return PrepareQuery(since_id == null ? string.Empty : "&since_id=" + UInt64.Parse(since_id));
        }

        private string PrepareQuery(string addition)
        {
            // A null screen name is sent as an empty value.
            return "https://api.twitter.com/1.1/statuses/user_timeline.json?screen_name=" + Uri.EscapeDataString(_query ?? string.Empty) + addition;
        }
    }
}
