namespace Events.Components.Twitter
{
    /// <summary>
    /// The tweets of the conference's account.
    /// </summary>
    public interface ITwitterTimelineService : ITwitterService
    {
    }

    /// <summary>
    /// The tweets with the conference's hashtag.
    /// </summary>
    public interface ITwitterHashtagService : ITwitterService
    {
    }
}
