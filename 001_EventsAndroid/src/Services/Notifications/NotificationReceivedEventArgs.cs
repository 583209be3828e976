/*
 * Event data for a received notification: the notification typed as its subclass, its conference
 * id and its kind. All three are fixed at construction because the setters are private.
 */
using System;
using Events.Android.Services.Notifications.Entities;

namespace Events.Android.Services.Notifications
{
    internal sealed class NotificationReceivedEventArgs<TNotification> : EventArgs
        where TNotification : Notification
    {
        public NotificationReceivedEventArgs(TNotification notification, int conferenceId, NotificationKind kind)
        {
            Notification = notification;
            ConferenceId = conferenceId;
            Kind = kind;
        }

        public TNotification Notification { get; private set; }
        public int ConferenceId { get; private set; }
        public NotificationKind Kind { get; private set; }
    }
}
