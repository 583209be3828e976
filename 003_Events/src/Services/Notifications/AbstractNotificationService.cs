/*
 * Abstract contract for scheduling and cancelling notifications, each keyed by event id,
 * notification type and object id. One cancel call covers every object of a type within an event.
 */
using Events.Services.Update.Transport;

namespace Events.Services.Notifications
{
    public abstract class AbstractNotificationService
    {
        public const double ReportNotificationTimeOffset = 5.0;

        public abstract void ScheduleNotification(int eventId, NotificationType notificationType, int objectId);

        public abstract void StopScheluleNotification(int eventId, NotificationType notificationType, int objectId);

        public abstract void StopAllScheduleNotifications(int eventId, NotificationType notificationType);
    }
}
