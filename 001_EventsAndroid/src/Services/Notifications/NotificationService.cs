using Events.Android;
using Events.Services.Notifications;
using Events.Android.Services.Notifications.Entities;
using Events.Conference;
using Events.Domain.Entities;
using Events.DAL;
using Events.Utils;

namespace Events.Android.Services.Notifications
{
    sealed class NotificationService : AbstractNotificationService
    {
        readonly INotificationsScheduler _scheduler;

        readonly ISessionsAccessor _sessionAccessor;
        readonly INotificationAccessor _notificationAccessor;

        readonly IConference _conference;

        public NotificationService(
            INotificationsScheduler scheduler,
            ISessionsAccessor sessionAccessor,
            INotificationAccessor notificationAccessor,
            IConference conference)
            : base()
        {
            _scheduler = scheduler;

            _sessionAccessor = sessionAccessor;
            _notificationAccessor = notificationAccessor;

            _conference = conference;
        }

        /// <summary>
        /// objectId is the session id for FavoriteEvent and the stored notification id for
        /// SpeakersReminder.
        /// </summary>
        public override void ScheduleNotification(int eventId, NotificationType notificationType, int objectId)
        {
            ScheduledNotification notification = null;

            // Other notification types schedule nothing.
            switch (notificationType)
            {
                case NotificationType.FavoriteEvent:
                    var evt = this.GetEventById(objectId);
                    notification = FavoriteNotification.FromEvent(evt);
                    _scheduler.ScheduleFavoriteNotification((FavoriteNotification)notification, 5d);
                    break;

                case NotificationType.SpeakersReminder:
                    notification = this.GetNotificationById(objectId);
                    // Example: a reminder whose TimeUtc is already earlier than EVDateTime.UtcNow
                    // is skipped without any message.
                    if (notification.TimeUtc > EVDateTime.UtcNow)
                        _scheduler.ScheduleNotification(notification);
                    break;
            }
        }

        public override void StopScheluleNotification(int eventId, NotificationType notificationType, int objectId)
        {
            Notification notification = null;
            NotificationKind kind;

            // FavoriteEvent maps to NotificationKind.Favorites, with both Id and EventId set to
            // objectId; every other type maps to Simple, with only Id set.
            if (notificationType == NotificationType.FavoriteEvent)
            {
                kind = NotificationKind.Favorites;
                notification = new FavoriteNotification() { Id = objectId, EventId = objectId };
            }
            else
            {
                kind = NotificationKind.Simple;
                notification = new Notification() { Id = objectId };
            }

            _scheduler.StopSchedulingNotification(notification, kind);
        }

        public override void StopAllScheduleNotifications(int eventId, NotificationType notificationType)
        {
        }

        /// <summary>
        /// Both lookups pass the id straight to the Find method of their accessor.
        /// </summary>
        EventShortEntity GetEventById(int id)
        {
            return _sessionAccessor.Find(id);
        }

        NotificationEntity GetNotificationById(int id)
        {
            return _notificationAccessor.Find(id);
        }
    }
}
