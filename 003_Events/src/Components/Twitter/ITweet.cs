/*
 * Describes a tweet as read-only data: its timestamp, text, string id, author and entities. The
 * only entity list here is hashtags.
 */
using System;
using System.Collections.Generic;

namespace Events.Components.Twitter
{
    public interface ITweet
    {
        DateTime Timestamp { get; }

        string Text { get; }

        string Id { get; }

        ITwitterUser UserInfo { get; }

        ITweetEntities Entities { get; }
    }

    public interface ITweetEntities
    {
        IList<TweetHashtag> Hashtags { get; }
    }
}
