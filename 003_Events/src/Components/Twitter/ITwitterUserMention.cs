/*
 * Pairs a mentioned Twitter user with the mention's location in the tweet.
 */
namespace Events.Components.Twitter
{
    public interface ITwitterUserMention
    {
        ITwitterUser User { get; }

        // https://dev.twitter.com/docs/entities
        TweetEntityLocation Location { get; }
    }
    
}
