/*
 * Turns notification entities into Android status bar notifications. When the user taps one,
 * ShowNotificationService starts with the notification's bundle, its kind as an int and the
 * conference id. Each public Show method builds a PendingIntent, attaches it to a
 * NotificationCompat builder and posts the result through the system NotificationManager. The post
 * uses the notification's Id, so posting again with the same Id replaces the earlier entry. The
 * what's-on path uses a title-less group builder that shows a count, while the other two paths
 * show the notification's own title and message.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Events.Android.Services.Notifications.Entities;

namespace Events.Android.Services.Notifications.Presentation
{
    internal sealed class StatusbarNotificationsPresenter
    {
        private readonly Context _context;
        /// <summary>
        /// Supplies request codes for PendingIntents. It is seeded from the current millisecond, so
        /// the seed is one of 0 to 999.
        /// </summary>
        private readonly Random _random;

        public StatusbarNotificationsPresenter(Context context)
        {
            _context = context;
            _random = new Random(DateTime.UtcNow.Millisecond);
        }

        /// <summary>
        /// Packs the notification into a service intent. A fresh random request code gives each
        /// call its own PendingIntent. With UpdateCurrent, a repeated request code for a matching
        /// intent would instead overwrite the extras of the existing one.
        /// </summary>
        private PendingIntent BuildOpenIntent(Notification notification, NotificationKind kind, int conferenceId)
        {
            var openIntent = new Intent(_context, typeof (ShowNotificationService))
                .SetAction("com.quasalia.events.OPEN_NOTIFICATION")
                .PutExtra("notification", notification.ToBundle())
                .PutExtra("kind", (int)kind)
                .PutExtra("conferenceId", conferenceId);

            return PendingIntent.GetService(
                _context, _random.Next(), openIntent, PendingIntentFlags.UpdateCurrent);
        }

        public void ShowNotification(Notification notification, int conferenceId, NotificationKind kind)
        {
            // The using blocks dispose the intent, builder and manager wrappers after Notify
            // returns.
            using (var openIntent = BuildOpenIntent(notification, kind, conferenceId))
            using (var notificationBuilder = CreateNotificationBuilder(notification).SetContentIntent(openIntent))
            using (var notificationManager = GetNotificationManager())
                notificationManager.Notify(notification.Id, notificationBuilder.Build());
        }

        public void ShowWhatsOn(WhatsOnNotification notification, int conferenceId)
        {
            using (var openIntent = BuildOpenIntent(notification, NotificationKind.WhatsOn, conferenceId))
            using (var notificationBuilder = CreateWhatsOnBuilder(notification).SetContentIntent(openIntent))
            using (var notificationManager = GetNotificationManager())
                notificationManager.Notify(notification.Id, notificationBuilder.Build());

        }

        public void ShowFavorite(FavoriteNotification notification, int conferenceId)
        {
            using (var openIntent = BuildOpenIntent(notification, NotificationKind.Favorites, conferenceId))
            using (var notificationBuilder = CreateNotificationBuilder(notification).SetContentIntent(openIntent))
            using (var notificationManager = GetNotificationManager())
                notificationManager.Notify(notification.Id, notificationBuilder.Build());
        }

        private NotificationManager GetNotificationManager()
        {
            return (NotificationManager)_context.GetSystemService(Context.NotificationService);
        }

        private NotificationCompat.Builder CreateWhatsOnBuilder(WhatsOnNotification notification)
        {
            // SetNumber shows how many favorites the notification carries, e.g. 3 entries give a
            // number of 3. The content text is a fixed localized string, and no title is set.
            return CreateGroupBuilder()
                .SetNumber(notification.Favorites.Count)
                .SetContentText(Strings.Notification_some_reports_title);
        }

        private NotificationCompat.Builder CreateNotificationBuilder(Notification notification)
        {
            // Auto-cancel removes the notification once the user taps it.
            return new NotificationCompat.Builder(_context)
                .SetContentTitle(notification.Title)
                .SetLargeIcon(BitmapFactory.DecodeResource(_context.Resources, Resource.Drawable.notification_icon))
                .SetSmallIcon(Resource.Drawable.ic_notification)
                .SetAutoCancel(true)
                .SetContentText(notification.Message);
        }

        private NotificationCompat.Builder CreateGroupBuilder()
        {
            return new NotificationCompat.Builder(_context)
                .SetLargeIcon(BitmapFactory.DecodeResource(_context.Resources, Resource.Drawable.notification_icon))
                .SetSmallIcon(Resource.Drawable.ic_notification)
                .SetAutoCancel(true);
        }
    }
}
