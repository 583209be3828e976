/*
 * Listens for two broadcast actions and turns each delivered message into a Notification event.
 * StartReceive creates a main-looper Handler with this object as its callback, registers a
 * ProxyReceiver whose intent filter carries the given priority, and returns the disposable
 * registration. HandleMessage reads the extras bundle, picks the model type from its kind, fills
 * the model from the nested notification bundle, and raises NotificationReceived with the
 * conference id and kind. Callers should subscribe before StartReceive so that no message goes
 * unobserved.
 */
using System;

using Android.Content;
using Android.OS;

using Events.Android.BroadcastReceivers;
using Events.Android.Misc.BroadcastReceivers;
using Events.Android.Services.Notifications.Entities;
using Events.Domain.Entities;

namespace Events.Android.Services.Notifications
{
    internal sealed class BasicNotificationsReceiver : Java.Lang.Object, Handler.ICallback
    {
        private readonly Context _context;
        /// <summary>
        /// Becomes the intent filter priority; ModalView supplies a value that it increments on
        /// each resume.
        /// </summary>
        private readonly int _priority;

        public BasicNotificationsReceiver(Context context, int priority)
        {
            _context = context;
            _priority = priority;
        }

        public event EventHandler<NotificationReceivedEventArgs<Notification>> NotificationReceived;

        public IDisposable StartReceive()
        {
            // Binding to the main looper makes HandleMessage run on the UI thread, where the
            // presenter can show dialogs or views.
            var loopHandler = new Handler(Looper.MainLooper, this);
            return
                new ProxyReceiver(loopHandler, true)
                    .Register(_context, () => NewNotificationFilter(new[]
                    {
                        "com.quasalia.events.OPEN_NOTIFICATION",
                        "com.quasalia.events.SHOW_NOTIFICATION"
                    }, _priority));
        }


        private IntentFilter NewNotificationFilter(string[] actions, int priority)
        {
            var filter = new IntentFilter();
            filter.Priority = priority;
            foreach (var action in actions)
            {
                filter.AddAction(action);
            }

            return filter;
        }

        private Notification CreateNotification(NotificationKind kind)
        {
            if (kind == NotificationKind.Web)
                return new WebNotification();
            return new Notification();
        }

        public bool HandleMessage(Message msg)
        {
            // Both Java bundle wrappers are disposed once the message has been handled.
            using(var extrasBundle = msg.Data.GetBundle("extras"))
            using (var notificationBundle = extrasBundle.GetBundle("notification"))
            {
                // A missing conferenceId falls back to -1, and a missing kind reads as 0, which is
                // NotificationKind.Simple.
                var conferenceId = extrasBundle.GetInt("conferenceId", -1);
                var kind = (NotificationKind)extrasBundle.GetInt("kind", 0);
                // The Web kind yields a WebNotification, which lets the presenter cast it; every
                // other kind yields a plain Notification.
                var model = CreateNotification(kind);
                model.SetupFromBundle(notificationBundle);
                // With no subscribers, the message is still reported as handled by returning true.
                if (NotificationReceived == null)
                    return true;

                NotificationReceived(this, new NotificationReceivedEventArgs<Notification>(model, conferenceId, kind));
                return true;
            }
        }
    }
}
