/*
 * Registers the device for push messages through the PushSharp client and opens notifications.
 * Registration is skipped when the client reports the device is already registered. Device and
 * manifest checks run before registering, and any exception from these steps is logged, not
 * rethrown. Opening picks the web or simple display kind from the notification's runtime type.
 */
using System;
using Android.Content;
using Events.Android.Services.Notifications;
using Events.Android.Services.Notifications.Entities;
using Events.Logging;
using PushSharp.Client;

namespace Events.Android.Services.PushNotifications
{
    public static class PushNotificationHelper
    {
        private static readonly ILogger _logger = LoggerFactory.Create(typeof (PushNotificationHelper), true);

        public static void RegisterForRemoteNotifications(Context context)
        {
            if (PushClient.IsRegistered(context))
            {
                _logger.Debug("Already registered");
                return;
            }
            try
            {
                PushClient.CheckDevice(context);
                PushClient.CheckManifest(context);

                _logger.Debug("Registering for push notifications");
                // Registers with the sender IDs declared on the push broadcast receiver.
                PushClient.Register(context, PushHandlerBroadcastReceiver.SENDER_IDS);

            }
            catch (Exception ex)
            {
                _logger.Error("An error was caught: " + ex);
            }           
        }

        public static void OpenNotification(Context context, Notification notification)
        {
            // A null notification throws here rather than reaching the display service.
            if (notification == null) throw new ArgumentNullException("notification");
            _logger.Debug("Opening notification " + notification);
            var wn = notification as WebNotification;
            if (wn != null)
            {
                // Both branches pass -1 as the last argument and differ only in the display kind.
                ShowNotificationService.ShowNotification(context, wn, NotificationKind.Web, -1);
            }
            else
            {
                ShowNotificationService.ShowNotification(context, notification, NotificationKind.Simple, -1);
            }
        }
    }
}
