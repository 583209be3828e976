/*
 * Broadcast receiver that shows or opens a test notification titled DEBUG, depending on the
 * intent's extras. A "url" extra opens a web notification with that address. Otherwise, an int
 * "val" of 1 shows a simple notification and 2 opens one, both with id -1.
 */
using Android.Content;
using Events.Android.Services.Notifications;
using Events.Android.Services.Notifications.Entities;

namespace Events.Android.BroadcastReceivers
{
    internal sealed class DebugReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            var url = intent.GetStringExtra("url");
            if (url != null)
            {
                var notification = new WebNotification {Url = url, Title = "DEBUG"};
                ShowNotificationService.OpenNotification(context, notification, NotificationKind.Web);
            }
            else
            {
                // A missing "val" reads as -1, which, like any value other than 1 or 2, does
                // nothing.
                var v = intent.GetIntExtra("val", -1);
                if (v == 1)
                {
                    var notification = new Notification {Id = -1, Message = "TEST", Title = "DEBUG"};
                    ShowNotificationService.ShowNotification(context, notification, NotificationKind.Simple);
                }
                else if (v == 2)
                {
                    var notification = new Notification {Id = -1, Message = "TEST", Title = "DEBUG"};
                    ShowNotificationService.OpenNotification(context, notification, NotificationKind.Simple);
                }
            }
        }
    }
}
