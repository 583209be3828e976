/*
 * Notification kinds; values follow declaration order, so Simple is 0.
 */
namespace Events.Android.Services.Notifications.Entities
{
    internal enum NotificationKind
    {
        Simple,
        Favorites,
        WhatsOn,
        Web
    }
}
