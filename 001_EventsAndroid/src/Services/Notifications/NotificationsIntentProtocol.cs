/*
 * Holds the action strings for scheduled-notification intents: show and open a notification, open
 * a web notification, show favorites, open a favorite event, and ActionOpenWhatsOn. Every value
 * shares one prefix made from a consumer service's full type name, followed by its own action
 * suffix, so each constant stays distinct from the others.
 */
namespace Events.Android.Services.Notifications
{
    internal static class NotificationsIntentProtocol
    {
        public const string ActionShowNotification = "Events.Android.Services.Notifications.ScheduledNotificationsConsumerService.ActionShow";
        public const string ActionOpenNotification = "Events.Android.Services.Notifications.ScheduledNotificationsConsumerService.ActionOpenNotification";
        public const string ActionOpenWebNotification = "Events.Android.Services.Notifications.ScheduledNotificationsConsumerService.ActionOpenWebNotification";

        public const string ActionShowFavorites = "Events.Android.Services.Notifications.ScheduledNotificationsConsumerService.ActionShowFavorites";
        public const string ActionOpenFavoriteEvent = "Events.Android.Services.Notifications.ScheduledNotificationsConsumerService.ActionOpenFavoriteEvent";

        public const string ActionOpenWhatsOn = "Events.Android.Services.Notifications.ScheduledNotificationsConsumerService.ActionOpenWhatsOn";
    }
}
