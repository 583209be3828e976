/*
 * Names the four keys for id storage entries.
 */
namespace Events.DAL
{
    public enum IdStorageKeys
    {
        FavoriteKey,
        FavoriteAttendeeKey,
        ConferenceNotificationKey,
        ReportNotificationKey
    }
}
