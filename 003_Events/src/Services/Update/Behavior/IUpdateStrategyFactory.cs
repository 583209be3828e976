/*
 * Factory that returns an IUpdateBehavior for each separate kind of conference data, from settings
 * and notifications to attendees, sponsors and meetings. Every getter takes the ConferenceContext
 * whose data the returned behavior is built for, so one context yields a full set of behaviors.
 */
namespace Events.Services.Update.Behavior
{
    public interface IUpdateStrategyFactory
    {
        IUpdateBehavior GetPersistantUpdate(ConferenceContext context);

        IUpdateBehavior GetSettingsUpdate(ConferenceContext context);

        IUpdateBehavior GetNotificationsUpdate(ConferenceContext context);

        IUpdateBehavior GetLocationsUpdate(ConferenceContext context);

        IUpdateBehavior GetIndoorMapUpdate(ConferenceContext context);

        IUpdateBehavior GetAboutUpdate(ConferenceContext context);

        IUpdateBehavior GetConferenceInfoUpdate(ConferenceContext context);

        IUpdateBehavior GetAttendeesUpdate(ConferenceContext context);

        IUpdateBehavior GetSponsorsUpdate(ConferenceContext context);

        IUpdateBehavior GetTimeZoneUpdate(ConferenceContext context);

        IUpdateBehavior GetMeetingsUpdate(ConferenceContext context);
    }
}
