/*
 * Keys for values carried with standard notifications: conference, favorite and favorite attendee
 * ids.
 */
namespace Events.Utils
{
    public enum StandartNotificationKeys
    {
        ConferenceId,
        FavoriteId,
        FavoriteAttendeeId
    }
}
