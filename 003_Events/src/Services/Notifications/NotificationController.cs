/*
 * Keeps scheduled local reminders in step with conference data and user favorites by listening to
 * the NotificationCenter. Outside preview builds, a data update stops and reschedules both
 * conference-wide notifications and per-session "report" reminders. A favorite change schedules or
 * cancels a single reminder. Each scheduled id is recorded in the conference's IdStorage under
 * ConferenceNotificationKey or ReportNotificationKey, and these records keep the same reminder
 * from being scheduled twice; the Stop methods clear both the platform notifications and the
 * records. A stored preference gates the favorite-change handler, and setting it reschedules
 * everything for the current conference.
 */
using System;
using Events.Domain.Entities;
using System.Linq;
using Events.DAL;
using Events.AppSettings;
using Events.Logging;
using Cirrious.CrossCore;
using Events.Utils;
using Events.PlatformBridge;
using Events.Conference;

namespace Events.Services.Notifications
{
	/// <summary>
	/// Notification controller for processing NotificationCenter messages
	/// </summary>
	public class NotificationController
	{
		/// <summary>
		/// Preference key; the getter falls back to true when nothing has been stored.
		/// </summary>
		const string _prefKeyIsFavoritesNotificationsEnabled = "Events.Services.Notifications.NotificationController#AppSettings#IsFavoritesNotificationsEnabled";

		private readonly AbstractNotificationService _notificationService;
		private readonly NotificationCenter _notificationCenter;
		private readonly IConferenceManager _conferenceManager;
		private readonly IAppSettings _appSettings;
		private readonly ILogger _logger;

		public NotificationController (AbstractNotificationService notificationService,
			NotificationCenter notificationCenter,
			IConferenceManager conferenceManager,
			IAppSettings appSettings,
			ILogger logger)
		{
			_notificationService = notificationService;
			_notificationCenter = notificationCenter;
			_conferenceManager = conferenceManager;
			_appSettings = appSettings;
			_logger = logger;

			Initialize ();
		}
		void Initialize()
		{
			// Preview builds register no observers, so notifications never schedule or cancel
			// reminders there.
			if (_appSettings.ApplicationKind != ApplicationKind.Preview)
			{
				_notificationCenter.AddObserverForNotification (
					StandartNotificationsList.NotificationsUpdated, NotificationsUpdated);
				_notificationCenter.AddObserverForNotification (StandartNotificationsList.FavoritesHasChanged, FavoritesChanged, FilterFavoritesChanged);
			}
		}
		void NotificationsUpdated( object sender, NotificationEventArgs e )
		{
			_logger.Debug("Data has changed: processing");
			// Stopping first also clears the storage records, so the schedule passes that follow
			// treat every item as unscheduled and rebuild all reminders.
			int conferenceId = (int)e.UserInfo[StandartNotificationKeys.ConferenceId];
			StopConferenceNotifications (conferenceId);
			StopReportNotifications (conferenceId);

			// Schedule them only if there no event notifications on this report
			// (otherwise we may get two push notifications instead one)
			ScheduleConferenceNotifications (conferenceId);
			ScheduleReportNotifications (conferenceId);
		}

		/// <summary>
		/// Report reminders are scheduled only for sessions that start at least this many minutes
		/// from now.
		/// </summary>
		const int _cNOTIFICATION_MINUTES_AHEAD_REPORT = 5;

		public void CancelAllNotifications(int eventId)
		{
			// Cancels only Report-type notifications for the given id and leaves the
			// ReportNotificationKey records in storage.
			if (_appSettings.ApplicationKind != ApplicationKind.Preview)
			{
				_notificationService.StopAllScheduleNotifications (eventId, NotificationType.Report);
			}
		}

		void FavoritesChanged (object sender, NotificationEventArgs e)
		{
			// If the session is a favorite with no recorded reminder and has not started, a
			// reminder is scheduled and recorded. Otherwise, if a reminder is recorded and the
			// session has not ended, it is cancelled and its record removed. For example,
			// unfavoriting a session that is running now cancels its reminder, while one that has
			// already ended keeps its record.
			int cid = (int)e.UserInfo [StandartNotificationKeys.ConferenceId];
			int fid = (int)e.UserInfo [StandartNotificationKeys.FavoriteId];
			EventShortEntity eventById = GetEventById (cid, fid);
			IdStorage storage = Conference.Conference.GetById (cid).IdStorage;

			if (storage.ContainsIdForKey (fid, IdStorageKeys.FavoriteKey) && !storage.ContainsIdForKey (fid, IdStorageKeys.ReportNotificationKey))
			{
				if (eventById != null && eventById.RealStartTimeUtc >= EVDateTime.UtcNow)
				{
					_notificationService.ScheduleNotification (cid,
						NotificationType.Report, fid);
					storage.AddIdForKey (fid, IdStorageKeys.ReportNotificationKey);
				}
			}
			else if (storage.ContainsIdForKey (fid, IdStorageKeys.ReportNotificationKey) && eventById != null && eventById.RealEndTimeUtc > EVDateTime.UtcNow)
			{
				_notificationService
					.StopScheluleNotification (cid, NotificationType.Report, fid);
				storage.RemoveIdForKey (fid, IdStorageKeys.ReportNotificationKey);
			}
		}

		bool FilterFavoritesChanged (object sender, NotificationEventArgs e)
		{
			return IsFavoritesNotificationsEnabled;
		}

		public bool IsFavoritesNotificationsEnabled
		{
			get
			{
				// Read on every access and cast to bool, with true as the default.
				return (bool)Cirrious.CrossCore.Mvx.Resolve<IPreferences>().GetPreference (_prefKeyIsFavoritesNotificationsEnabled, true);
			}
			set
			{
				_logger.Debug("Switch favorites notifications to {0}", value);
				Cirrious.CrossCore.Mvx.Resolve<IPreferences>().PutPreference(_prefKeyIsFavoritesNotificationsEnabled, value);

				// Update all
				if (_appSettings.ApplicationKind != ApplicationKind.Preview)
				{
					// Toggling reschedules all reminders of the current conference.
					var conference = _conferenceManager.CurrentConference;
					// With no current conference, nothing is rescheduled, although the new
					// preference has already been saved.
					if (conference != null)
					{
						StopConferenceNotifications (conference.Id);
						StopReportNotifications (conference.Id);
						ScheduleConferenceNotifications (conference.Id);
						ScheduleReportNotifications (conference.Id);
					}
				}
			}
		}

		EventShortEntity GetEventById(int eventId, int id)
		{
			// Returns null when the IoC container is not set up, ISessionsAccessor cannot be
			// resolved, or no session has the given id.
			if (Cirrious.CrossCore.Core.MvxSingleton<Cirrious.CrossCore.IoC.IMvxIoCProvider>.Instance != null)
			{
				ISessionsAccessor acessor;
				bool result = Mvx.TryResolve<ISessionsAccessor>(out acessor);
				if (result)
				{
					var events = from entity in acessor.All ()
						where entity.Id == id
						select entity;

					if (events.Any ())
					{
						return events.First ();
					}
				}
			}
			// could be in "preview" mode
			return null;
		}

		/// <summary>
		/// Conference notifications
		/// </summary>
		void ScheduleConferenceNotifications(int eventId)
		{
			_logger.Debug ("ScheduleConferenceNotifications: start; eventId {0}", eventId);

			INotificationAccessor accessor;
			// Skips everything when the accessor cannot be resolved or there is no current
			// conference; scheduling uses the current conference's id and storage, and eventId
			// appears only in the log lines.
			if (MvxUtils.SafeTryResolve (out accessor) && _conferenceManager.CurrentConference != null)
			{
				var storage = _conferenceManager.CurrentConference.IdStorage;
				var notifications = accessor.All ();
				// Keeps only notifications not yet recorded as scheduled and whose time has not
				// passed. ToList fixes the set before the loop adds records to the same storage
				// that the filter queries.
				notifications = notifications.Where (notification =>
				                                     !storage.ContainsIdForKey (notification.Id, IdStorageKeys.ConferenceNotificationKey)
				                                     && notification.TimeUtc >= EVDateTime.UtcNow).ToList ();
				
				_logger.Debug ("ScheduleSystemNotifications: notifications count: " + notifications.Count ());
				
				foreach (var notification in notifications)
				{
					// Setting the notification
					_notificationService.
						ScheduleNotification(_conferenceManager.CurrentConference.Id, NotificationType.Conference, notification.Id);
														
					// Marking as configured
					storage.AddIdForKey (notification.Id, IdStorageKeys.ConferenceNotificationKey);
				}
			}
			_logger.Debug ("ScheduleConferenceNotifications: ended; eventId {0}", eventId);
		}

		/// <summary>
		/// Favorites notifications
		/// </summary>
		void ScheduleReportNotifications(int eventId)
		{
			_logger.Debug("ScheduleReportNotifications; eventId {0}", eventId);

			ISessionsAccessor accessor;
			if ( MvxUtils.SafeTryResolve(out accessor) && _conferenceManager.CurrentConference != null)
			{
				var storage = _conferenceManager.CurrentConference.IdStorage;
				var favorites = accessor.All ();
				// Example: at 10:00, a favorite starting at 10:05 qualifies (10:00 >= 10:00),
				// while one starting at 10:04 does not.
				favorites = favorites.Where (entity =>
				                             storage.ContainsIdForKey (entity.Id, IdStorageKeys.FavoriteKey) &&
											 !storage.ContainsIdForKey (entity.Id, IdStorageKeys.ReportNotificationKey) &&
					entity.RealStartTimeUtc.AddMinutes (-_cNOTIFICATION_MINUTES_AHEAD_REPORT) >= EVDateTime.UtcNow).ToList ();

				_logger.Debug ("ScheduleReportNotifications: notifications count: " + favorites.Count ());

				foreach (var favorite in favorites)
				{
					// Setting the notification
					_notificationService.
						ScheduleNotification(_conferenceManager.CurrentConference.Id, NotificationType.Report, favorite.Id);

					// Marking as configured
					storage.AddIdForKey (favorite.Id, IdStorageKeys.ReportNotificationKey);
				}
			}

			_logger.Debug ("ScheduleReportNotifications: ended; eventId {0}", eventId);
		}

		// Helper methods

		public void StopConferenceNotifications(int eventId)
		{
			_logger.Debug ("StopConferenceNotifications: eventId {0}", eventId);
			// Platform notifications are cancelled first, then every ConferenceNotificationKey
			// record is removed so the next schedule pass treats none as configured.
			_notificationService.StopAllScheduleNotifications (eventId, NotificationType.Conference);


			var storage = Conference.Conference.GetById (eventId).IdStorage;
			var allConferenceSheduled = storage.AllForKey (IdStorageKeys.ConferenceNotificationKey);

			// ToArray copies the ids so that removing them does not alter the sequence being
			// enumerated.
			foreach (var id in allConferenceSheduled.ToArray ())
			{
				storage.RemoveIdForKey (id, IdStorageKeys.ConferenceNotificationKey);
			}
		}

		public void StopReportNotifications(int eventId)
		{
			_logger.Debug ("StopReportNotifications: eventId {0}", eventId);
			_notificationService.StopAllScheduleNotifications (eventId, NotificationType.Report);

			// Same pattern for report reminders under ReportNotificationKey.
			var storage = Conference.Conference.GetById (eventId).IdStorage;
			var allFavoritesSheduled = storage.AllForKey (IdStorageKeys.ReportNotificationKey);

			foreach (var id in allFavoritesSheduled.ToArray ())
			{
				storage.RemoveIdForKey (id, IdStorageKeys.ReportNotificationKey);
			}
		}
	} // class NotificationController
}
