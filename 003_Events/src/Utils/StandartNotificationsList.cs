/*
 * Names of app-wide notifications for data reloads, network loss, favorite changes, Twitter errors
 * and update stages; BroadcastDataReloaded shares DataReloaded's value, so the two compare equal.
 */
namespace Events.Utils
{
    public enum StandartNotificationsList
    {
        DataReloaded,
        NetworkIsUnReachable,
        FavoritesHasChanged,
        FavoriteAttendeesHasChanged,
        TwitterRequestFailed,
        TwitterPostError,
        NotificationsUpdated,
        LocationsUpdated,
        IndoorMapUpdated,
        UpdateDownloaded,
        UpdateApplied,
        MeetingsUpdated,
        BroadcastAndroidPhoneVolumeChanged,
        BroadcastDataReloaded = DataReloaded
    }
}
