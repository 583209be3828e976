/*
 * Sends Google Analytics hits for app lifecycle and menu navigation on Android. The constructor
 * passes the tracking id and context to GoogleAnalyticsService.Initialize, and every later
 * tracking call hands that same context to GoogleAnalyticsService. Only application activation and
 * menu item changes reach GoogleAnalyticsService. The other IAnalyticsService members have empty
 * bodies, so those calls record nothing.
 */
using System;
using Android.Content;
using Android.Gms.Analytics.HitBuilders;
using Events.Analytics;
using Events.Android.Services;
using Events.Domain.Entities;

namespace Events.Android.Analytics
{
	public class AndroidGoogleAnalyticsService : IAnalyticsService
	{
		private readonly Context _context;

		private const string _lifecycleCategory = "AppLifecycle";
		private const string _appLabel = "EVApp";
		private const string _menuItemCategory = "menuItem";
		private const string _sideBarCategory = "SideBar";
	
		/// <summary>
		/// A null analyticsId is rejected before anything is stored or initialized. The context is
		/// not checked.
		/// </summary>
		public AndroidGoogleAnalyticsService(string analyticsId, Context context)
		{
			if (analyticsId == null)
				throw new ArgumentNullException("analyticsId");

			_context = context;

			GoogleAnalyticsService.Initialize(_context, analyticsId);
		}

		public void TrackApplicationBecomeActive()
		{
			// EventBuilder takes category then action, so this hit has category "AppLifecycle" and
			// action "EVApp".
			var hitBuilder = new EventBuilder(_lifecycleCategory, _appLabel);
			GoogleAnalyticsService.Send(_context, hitBuilder.Build());
		}

		public void TrackApplicationBecomeInactive()
		{
		}

		public void TrackScreenBecomeActive(string screenName)
		{
		}

		public void TrackScreenBecomeInactive(string screenName)
		{
		}

		/// <summary>
		/// Works in two steps: the item name is stored under the "menuItem" key, then an event is
		/// sent with category "menuItem" and the item name as action. For example, activating
		/// "Schedule" stores "Schedule" and sends category "menuItem" with action "Schedule".
		/// </summary>
		public void TrackMenuItemBecomeActive(string menuItem)
		{
			GoogleAnalyticsService.Set(_context, _menuItemCategory, menuItem);
			var hitBuilder = new EventBuilder(_menuItemCategory, menuItem);
			GoogleAnalyticsService.Send(_context, hitBuilder.Build());
		}

		public void TrackMenuItemBecomeInactive(string menuItem)
		{
			// Clears the stored "menuItem" value by setting it to null and sends no event, so only
			// activation produces an event hit.
			GoogleAnalyticsService.Set(_context, _menuItemCategory, null);
		}

		/// <summary>
		/// Every method from here to the end of the class has an empty body and is accepted without
		/// effect.
		/// </summary>
		public void TrackSignOutInitiated(string fromScreen)
		{ }

		public void TrackSpeakerDetailsViewed(string fromScreen, string speakerName)
		{ }

		public void TrackQuestionSent(string isLoggedIn, string sessionTitle)
		{ }

		public void TrackAlertPushNotificationViewed()
		{ }

		public void TrackAlertComingSoonViewedSingle(string action)
		{ }

		public void TrackAlertComingSoonViewedCombined(string action)
		{ }

		public void TrackUpdatedNotificationsRecievedEvent()
		{ }

		public void TrackScheduleUpdatedEvent()
		{ }

		public void TrackSideBarEvent(bool visible)
		{ }

		public void TrackSignOutConfirmedEvent()
		{ }

		public void TrackAuthcompletedEvent(string method)
		{ }

		public void TrackAuthByNameStartedEvent()
		{ }

		public void TrackAuthVKStartedEvent()
		{ }

		public void TrackQuestionDeletedEvent()
		{ }

		public void TrackQuestionWrittenEvent(string sessionTitle)
		{ }

		public void TrackQuestionsViewedEvent(string fromButton, string sessionTitle)
		{ }

		public void TrackFavoriteMarkedEvent(string fromScreen, string sessionTitle)
		{ }

		public void TrackFavoriteRemovedEvent(string fromScreen, string sessionTitle)
		{ }

		public void TrackSessionDetailsViewedEvent(string fromScreen, string sessionTitle)
		{ }

		public void TrackNowOnViewedEventActive(bool empty)
		{ }

		public void TrackNowOnViewedEventInactive(bool empty)
		{ }

		public void TrackDocumentOpenedEvent(string title)
		{ }

		public void TrackDocumentDownloadStartedEvent(string title)
		{ }

		public void TrackDocumentDownloadCancelledEvent(string title)
		{ }

		public void TrackGallerySwipedEvent(string pageNumber)
		{ }

		public void TrackAndroidGalleryTextRead(string pageNumber)
		{ }

		public void TrackDevSiteOpenedEvent()
		{ }

		public void TrackApplicationOpened()
		{ }

		public void TrackApplicationWasOpened()
		{ }

		public void TrackEventIsFavoriteToggled(bool isFavorite, BaseEventEntity eventEntity)
		{ }
	}
}
