/*
 * Schedules and cancels notification alarms through Android's AlarmManager. Each alarm fires a
 * PendingIntent that starts ShowNotificationService, carrying the notification as a bundle plus
 * its kind, the current conference id and the app locale. The request code comes from the
 * notification id and conference id, so rescheduling the same notification updates its alarm and
 * cancelling can find it. Favorite notifications are also recorded in a static map keyed by start
 * time. When a second favorite arrives for a start time that already holds one, the single alarms
 * for that time are cancelled and replaced by one combined alarm five minutes early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Cirrious.CrossCore.Droid;
using Events.AppSettings;
using Events.Conference;
using Events.Domain.Entities;
using Events.IOC;
using Events.Logging;
using Events.Utils;
using NotificationKind = Events.Android.Services.Notifications.Entities.NotificationKind;

namespace Events.Android.Services.Notifications
{
    [Implementation(Scope = Scope.InstancePerLifetimeScope)]
    internal sealed class NotificationsScheduler : INotificationsScheduler
    {
        private readonly Context _context;
        private readonly ILogger _logger;
        private readonly Random _random;
        private readonly IConferenceManager _conferenceManager;
        private readonly IAppSettings _appSettings;
        /// <summary>
        /// Read on each use, so request codes and extras follow whichever conference is current at
        /// call time. With no current conference the id counts as 0 in request codes and -1 in the
        /// intent.
        /// </summary>
        private IConference Conference => _conferenceManager.CurrentConference;

        public NotificationsScheduler(IMvxAndroidGlobals androidGlobals, ILogger logger, IConferenceManager conferenceManager, IAppSettings appSettings)
        {
            _context = androidGlobals.ApplicationContext;
            _random = new Random(DateTime.UtcNow.Millisecond);
            _logger = logger;
            _conferenceManager = conferenceManager;
            _appSettings = appSettings;
        }
        public void ScheduleNotification(ScheduledNotification notification)
        {
            ScheduleNotification(notification, NotificationKind.Simple);
        }

        /// <summary>
        /// timeOffset is in minutes before the start, so 10 fires the alarm at TimeUtc minus 10
        /// minutes. It is used only when this is the first favorite at that time.
        /// </summary>
        public void ScheduleFavoriteNotification(FavoriteNotification notification, double timeOffset)
        {
            _logger.Info("Scheduling favorite notification: {0}", notification);
            bool needsWhatsOnNotification = false;
            lock (_favoriteNotificationsByTimeMap)
            {
                // Example: the first favorite at time T creates the list and gets its own alarm. A
                // second favorite at T finds the list non-empty and switches to the combined
                // reminder.
                if (!_favoriteNotificationsByTimeMap.ContainsKey(notification.TimeUtc))
                {
                    _favoriteNotificationsByTimeMap.Add(notification.TimeUtc, new List<FavoriteNotification>());
                }
                else if (_favoriteNotificationsByTimeMap[notification.TimeUtc].Count() > 0)
                {
                    needsWhatsOnNotification = true;
                }
                // Prevents a duplicate entry for the same Id. A repeated call for the same
                // notification still finds a non-empty list, so it also takes the combined path.
                if (_favoriteNotificationsByTimeMap[notification.TimeUtc].All(n => n.Id != notification.Id))
                {
                    _favoriteNotificationsByTimeMap[notification.TimeUtc].Add(notification);
                }
            }
            if (!needsWhatsOnNotification)
            {
                ScheduleNotification(notification, TimeSpan.FromMinutes(-timeOffset), NotificationKind.Favorites);
            }
            else
            {
                ScheduleWhatsOnNotification(notification.TimeUtc);
            }
        }

        private static int WhatsOnRequestCode(Entities.WhatsOnNotification notification)
        {
            // Request code depends on the start time only, so a later combined reminder for the
            // same time replaces the earlier one, and reminders for other times stay.
            return unchecked(409 * 3571 + (int)(notification.TimeUtc.Ticks / TimeSpan.TicksPerMinute));
        }

        private void ScheduleWhatsOnNotification(DateTime time)
        {
            IEnumerable<FavoriteNotification> notificationguys;
            lock (_favoriteNotificationsByTimeMap)
            {
                // The snapshot is taken under the lock because StopSchedulingNotification, called
                // below, removes entries from these same lists and takes the lock itself.
                notificationguys = new List<FavoriteNotification>(_favoriteNotificationsByTimeMap[time]);
            }
            foreach (var n in notificationguys)
            {
                // Cancels each favorite's single alarm. This also removes the favorite from every
                // time list, which is why the favorites are added back right after.
                StopSchedulingNotification(n, NotificationKind.Favorites);
            }
            lock (_favoriteNotificationsByTimeMap)
            {
                // Adding them back keeps the list non-empty, so later favorites at this time go
                // straight to the combined reminder.
                _favoriteNotificationsByTimeMap[time].AddRange(notificationguys);
            }

            var whatsOn = new Entities.WhatsOnNotification
            {
                TimeUtc = time,
                Message = Strings.Notification_some_reports_title
            };
            // Taken from the copy made before the removals above.
            whatsOn.Favorites.AddRange(notificationguys);
            // Because the Id depends only on the time, NotificationRequestCode returns the same
            // code each time, and UpdateCurrent overwrites the earlier combined alarm for that
            // time.
            whatsOn.Id = WhatsOnRequestCode(whatsOn);

            ScheduleNotification(whatsOn, TimeSpan.FromMinutes(-5), NotificationKind.WhatsOn);
        }

        /// <summary>
        /// For a favorite, list entries whose Id equals its EventId are dropped. For
        /// AlarmManager.Cancel to match, the PendingIntent must use the same request code and an
        /// equivalent intent (action and component); extras play no part in that match.
        /// </summary>
        public void StopSchedulingNotification(Notification notification, NotificationKind kind)
        {
            _logger.Info("Cancelling notification: {0}", notification);
            var favoriteNotification = notification as FavoriteNotification;
            if (favoriteNotification != null)
            {
                lock (_favoriteNotificationsByTimeMap)
                {
                    foreach (var list in _favoriteNotificationsByTimeMap.Values)
                    {
                        list.RemoveAll(n => n.Id == favoriteNotification.EventId);
                    }
                }
            }
            using (var am = _context.GetSystemService(Context.AlarmService) as AlarmManager)
            {
                using (var intent = IntentForNotification(notification, kind))
                {
                    using (var operation = PendingIntent.GetService(_context, NotificationRequestCode(notification), intent, PendingIntentFlags.CancelCurrent))
                    {
                        am.Cancel(operation);
                    }
                }
            }
        }

        private void ScheduleNotification(ScheduledNotification notification, NotificationKind kind)
        {
            ScheduleNotification(notification, TimeSpan.Zero, kind);
        }

        private void ScheduleNotification(ScheduledNotification notification, TimeSpan timeOffset, NotificationKind kind)
        {
            _logger.Debug("Scheduling notification: {0}", notification.ToString());
            using (var intent = IntentForNotification(notification, kind))
            {
                using (var operation = PendingIntent.GetService(_context, NotificationRequestCode(notification), intent, PendingIntentFlags.UpdateCurrent))
                {
                    using (var am = _context.GetSystemService(Context.AlarmService) as AlarmManager)
                    {
                        // AlarmManager takes Unix milliseconds. Example: TimeUtc 12:00 with an
                        // offset of -10 minutes fires at 11:50 UTC.
                        var utcSeconds = (notification.TimeUtc + timeOffset).ToUnixTimestampSeconds();
                        _logger.Debug("Scheduling for utime: {0}", utcSeconds);
                        // From KitKat on, Set may deliver late because alarms are batched, so
                        // SetExact is used to fire on time.
                        if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Kitkat)
                        {
                            am.SetExact(AlarmType.RtcWakeup, utcSeconds * 1000, operation);
                        }
                        else
                        {
                            am.Set(AlarmType.RtcWakeup, utcSeconds * 1000, operation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Example: Id 7 in conference 2 gives (13 * 17 + 7) * 17 + 2 = 3878. Overflow wraps
        /// silently. Notifications with the same Id in the same conference share one alarm.
        /// </summary>
        private int NotificationRequestCode(Notification notification)
        {
            var hash = 13;
            hash = hash * 17 + notification.Id;
            hash = hash * 17 + (Conference?.Id ?? 0);
            return hash;
        }

        private Intent IntentForNotification(Notification notification, NotificationKind kind)
        {
            // These extra names are the ones the service forwards in its broadcast.
            return new Intent(_context, typeof(ShowNotificationService))
                  .SetAction(ShowNotificationService.Actions.Show)
                  .PutExtra("notification", notification.ToBundle())
                  .PutExtra("conferenceId", Conference?.Id ?? -1)
                  .PutExtra("kind", (int)kind)
                  .PutExtra("locale", _appSettings.Locale);
        }

        /// <summary>
        /// Static, so the map is shared by all scheduler instances and outlives each lifetime
        /// scope. Every access locks on the dictionary itself. Time keys are never removed; their
        /// lists are only emptied.
        /// </summary>
        private static readonly Dictionary<DateTime, List<FavoriteNotification>> _favoriteNotificationsByTimeMap = new Dictionary<DateTime, List<FavoriteNotification>>();
    }
}
