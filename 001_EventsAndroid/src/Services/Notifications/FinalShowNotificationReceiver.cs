/*
 * Turns a broadcast into a status-bar notification or opens the app. For the show action it reads
 * the kind, the notification bundle, the conference id and the locale from the extras. It then
 * rebuilds the matching notification type from its bundle and hands it to
 * StatusbarNotificationsPresenter. The string-resource culture is switched to the requested locale
 * while the notification is built, and restored afterwards. The open action starts
 * SplashScreenActivity in a new task.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Events.Android.Services.Notifications.Entities;
using Events.Android.Services.Notifications.Presentation;

namespace Events.Android.Services.Notifications
{
    [BroadcastReceiver(Exported = false), IntentFilter(new[] { "com.quasalia.events.SHOW_NOTIFICATION" }, Priority = 0)]
    internal sealed class FinalShowNotificationReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // Any other action is logged and ignored.
            switch (intent.Action)
            {
                case "com.quasalia.events.SHOW_NOTIFICATION":
                    ShowNotification(context, intent.Extras);
                    break;

                case "com.quasalia.events.OPEN_NOTIFICATION":
                    OpenNotification(context, intent.Extras);
                    break;

                default:
                    Log.Warn("NotificationFinalReceiver", "Unsupported intent action: {0}", intent.Action);
                    break;
            }
        }

        private void OpenNotification(Context context, Bundle extras)
        {
            // NewTask is required because the activity is started from a receiver context rather
            // than from an activity.
            using (var intent = new Intent(context, typeof(SplashScreenActivity)).AddFlags(ActivityFlags.NewTask))
                context.StartActivity(intent);
        }

        private void ShowNotification(Context context, Bundle extras)
        {
            var presenter = new StatusbarNotificationsPresenter(context);
            // The stored int is cast straight to NotificationKind, and a kind outside the four
            // cases below shows nothing.
            var kind = (NotificationKind)extras.GetInt("kind");
            var notificationBundle = extras.GetBundle("notification");
            var conferenceId = extras.GetInt("conferenceId");
            var locale = extras.GetString("locale", string.Empty);
            // Strings.Culture is shared state, so the previous value is saved and put back in
            // finally, even if building or showing the notification throws.
            var oldCulture = Strings.Culture;
            try
            {
                // The value "all" keeps the current culture. Any other locale is applied while
                // this notification is built.
                if (!"all".Equals(locale))
                    Strings.Culture = new System.Globalization.CultureInfo(locale);

                switch (kind)
                {
                    case NotificationKind.Simple:
                        var notification = new Notification();
                        notification.SetupFromBundle(notificationBundle);
                        presenter.ShowNotification(notification, conferenceId, NotificationKind.Simple);
                        break;

                    case NotificationKind.Favorites:
                        var favorite = new FavoriteNotification();
                        favorite.SetupFromBundle(notificationBundle);
                        presenter.ShowFavorite(favorite, conferenceId);
                        break;

                    case NotificationKind.WhatsOn:
                        var whatsOn = new WhatsOnNotification();
                        whatsOn.SetupFromBundle(notificationBundle);
                        presenter.ShowWhatsOn(whatsOn, conferenceId);
                        break;

                    case NotificationKind.Web:
                        var webNotification = new WebNotification();
                        webNotification.SetupFromBundle(notificationBundle);
                        presenter.ShowNotification(webNotification, conferenceId, NotificationKind.Web);
                        break;
                }
            }
            finally
            {
                Strings.Culture = oldCulture;
            }
        }
    }
}
