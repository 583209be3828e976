/*
 * Schedules favorite notifications with a time offset and general scheduled notifications, and
 * cancels a notification identified together with its NotificationKind.
 */
using Android.App;

using Events.Android.Services.Notifications.Entities;
using Events.Domain.Entities;

namespace Events.Android.Services.Notifications
{
    internal interface INotificationsScheduler
    {
        void ScheduleFavoriteNotification(FavoriteNotification notification, double timeOffset);
        void ScheduleNotification(ScheduledNotification notification);
        void StopSchedulingNotification(Notification notification, NotificationKind kind);
    }
}
