using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Events.Components.Twitter
{
    /// <summary>
    /// A tweet as the Twitter API sends it; TwitterParser fills Text and Timestamp itself.
    /// </summary>
    public class Tweet : ITweet
    {
        [JsonIgnore]
        public DateTime Timestamp { get; set; }

        [JsonIgnore]
        public string Text { get; set; }

        [JsonProperty("id_str")]
        public string Id { get; set; }

        [JsonProperty("user")]
        internal TwitterUser _JUser { get; set; }

        [JsonIgnore]
        public ITwitterUser UserInfo { get { return _JUser; } }

        [JsonProperty("entities")]
        internal TweetEntities _JEntities { get; set; }

        [JsonIgnore]
        public ITweetEntities Entities { get { return _JEntities; } }
    }

    class TweetEntities : ITweetEntities
    {
        [JsonProperty("hashtags")]
        public List<TweetHashtag> _JHashtags { get; set; }

        [JsonIgnore]
        public IList<TweetHashtag> Hashtags { get { return _JHashtags; } }
    }

    /// <summary>
    /// A hashtag of the tweet; the app reads nothing of it.
    /// </summary>
    public class TweetHashtag
    {
    }

    /// <summary>
    /// Where an entity lies in the tweet's text: characters Start to End.
    /// </summary>
    public struct TweetEntityLocation
    {
        public int Start { get; set; }

        public int End { get; set; }
    }
}
