/*
 * Tests TwitterParser and TweetCache directly, without the app or a server. Tweet builds one API
 * tweet as JSON, with an optional retweeted_status, and the tests feed it to the parser's tweet,
 * timeline and search readers, or hand tweets to the cache in pages.
 */
using System;
using System.Linq;
using System.Threading;
using Events.Components.Twitter;
using Xunit;

namespace Events.Tests.News
{
    /// <summary>
    /// The rules the tweet feed rests on: how TwitterParser reads a tweet and a response, and how
    /// TweetCache merges newer and older pages into its newest-first list.
    /// </summary>
    public class TwitterRulesTests
    {
        /// <summary>
        /// Name and screen name come from the id, e.g. u1 for id 1; the image URL ends in _normal.
        /// </summary>
        private static string Tweet(long id, string created, string text, string retweeted = null)
        {
            return "{\"id_str\":\"" + id + "\",\"created_at\":\"" + created + "\",\"text\":\"" + text + "\","
                + "\"user\":{\"name\":\"N" + id + "\",\"screen_name\":\"u" + id + "\",\"profile_image_url\":\"https://img.example/a_normal.png\"}"
                + (retweeted == null ? "" : ",\"retweeted_status\":" + retweeted) + "}";
        }

        [Fact]
        public void ARetweetShowsTheOriginalTextAndTheDateIsTakenToUtc()
        {
            var parser = new TwitterParser();
            var original = Tweet(1, "Wed Aug 27 13:08:45 +0000 2008", "The whole original text #conf");

            // The retweet's own text is cut short; the parser is expected to rebuild it as "RT
            // @u1: " plus the original's full text.
            var retweet = parser.ParseTweet(Tweet(2, "Thu Aug 28 01:30:00 +0300 2008", "RT @u1: The whole orig…", original));
            var plain = parser.ParseTweet(original);

            Assert.Equal("RT @u1: The whole original text #conf", retweet.Text);
            // 01:30 at +0300 is 22:30 UTC on the day before.
            Assert.Equal(new DateTime(2008, 8, 27, 22, 30, 0), retweet.Timestamp);
            Assert.Equal("The whole original text #conf", plain.Text);
            Assert.Equal(new DateTime(2008, 8, 27, 13, 8, 45), plain.Timestamp);
            Assert.Equal("2", retweet.Id);
            // _normal in the image URL becomes _reasonably_small.
            Assert.Equal(new Uri("https://img.example/a_reasonably_small.png"), retweet.UserInfo.ImageUrl);
        }

        [Fact]
        public void ResponsesComeOutOldestFirstAndASearchWithoutStatusesGivesNoTweets()
        {
            var parser = new TwitterParser();
            var newer = Tweet(5, "Fri Aug 29 10:00:00 +0000 2008", "newer");
            var older = Tweet(4, "Thu Aug 28 10:00:00 +0000 2008", "older");

            // Given newest first, both readers return the tweets oldest first.
            Assert.Equal(new[] { "4", "5" }, parser.ParseByTimeline("[" + newer + "," + older + "]").Select(t => t.Id));
            Assert.Equal(new[] { "4", "5" }, parser.ParseByHashtag("{\"statuses\":[" + newer + "," + older + "]}").Select(t => t.Id));
            // An errors-only search response has no statuses and gives an empty list.
            Assert.Empty(parser.ParseByHashtag("{\"errors\":[{\"code\":89}]}"));
            // Only the API's created_at form is read; an ISO date throws.
            Assert.Throws<FormatException>(() => parser.ParseTweet(Tweet(6, "2008-08-29T10:00:00Z", "iso date")));
        }

        [Fact]
        public void NewerPagesGoOnTopAndOlderPagesBelowKeepingTheListNewestFirst()
        {
            var cache = new TweetCache(new ManualResetEvent(true));
            // Pages come from the parser oldest first.
            cache.AddToBegin(new ITweet[] { new Tweet { Id = "3" }, new Tweet { Id = "4" }, new Tweet { Id = "5" } });
            cache.AddToBegin(new ITweet[] { new Tweet { Id = "6" }, new Tweet { Id = "7" } });
            // An older page goes below, also reversed, as 2, 1.
            cache.AddToEnd(new ITweet[] { new Tweet { Id = "1" }, new Tweet { Id = "2" } });

            Assert.Equal(new[] { "7", "6", "5", "4", "3", "2", "1" }, cache.Cache.Select(t => t.Id));

            cache.Clear();
            Assert.Empty(cache.Cache);
        }
    }
}
