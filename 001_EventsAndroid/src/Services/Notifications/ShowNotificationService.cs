/*
 * An IntentService that turns each intent it receives into an ordered broadcast limited to the
 * app's own package, keeping the action and all extras. Receivers registered for those actions
 * then decide how to show or open the notification. The static helpers start the service with a
 * notification bundle, its kind and a conference id, under the same extra names the scheduler puts
 * on its alarm intents.
 */
using System;
using Android.App;
using Android.Content;
using Android.Util;
using Cirrious.CrossCore.Droid;
using Events.AppSettings;
using Events.Conference;
using Events.IOC;

namespace Events.Android.Services.Notifications
{
    /// <summary>
    /// Not exported, so only this app can start the service.
    /// </summary>
    [Service(Exported = false)]
    internal class ShowNotificationService : IntentService
    {
        public static class Actions
        {
            public const string Open = "com.quasalia.events.OPEN_NOTIFICATION";
            public const string Show = "com.quasalia.events.SHOW_NOTIFICATION";
        }

        public ShowNotificationService()
        {
        }

        protected override void OnHandleIntent(Intent intent)
        {
            Log.Debug(GetType().Name, "OnHandleIntent: {0}", intent.Action);
            // SetPackage keeps the broadcast inside this app, and the null permission means
            // receivers need none. Because it is ordered, receivers run one at a time by priority,
            // and one of them can stop it reaching the rest.
            BaseContext.SendOrderedBroadcast(new Intent(intent.Action)
              .SetPackage(BaseContext.PackageName)
              .PutExtras(intent.Extras), null);
        }

        public static void ShowNotification(Context context, Notification notification, Entities.NotificationKind kind, int conferenceId = -1)
        {
            using (var intent = CreateSelfIntent(context, Actions.Show, notification, kind, conferenceId))
            {
                context.StartService(intent);
            }
        }

        public static void OpenNotification(Context context, Notification notification, Entities.NotificationKind kind, int conferenceId = -1)
        {
            using (var intent = CreateSelfIntent(context, Actions.Open, notification, kind, conferenceId))
            {
                context.StartService(intent);
            }
        }

        /// <summary>
        /// A conferenceId of -1 matches the value the scheduler sends when no conference is
        /// current.
        /// </summary>
        private static Intent CreateSelfIntent(Context context, string action, Notification notification, Entities.NotificationKind kind, int conferenceId)
        {
            return new Intent(context, typeof(ShowNotificationService))
                        .SetAction(action)
                        .PutExtra("notification", notification.ToBundle())
                        .PutExtra("kind", (int)kind)
                        .PutExtra("conferenceId", conferenceId);
        }
    }
}
