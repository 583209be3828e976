/*
 * Declares the analytics calls the app makes: application, screen and menu-item activity as
 * Active/Inactive pairs, and one-off user actions such as signing out, asking questions, marking
 * favorites and opening documents. Most actions take plain strings such as the screen they came
 * from or a session or document title, so their wording is left to the caller. Implementations
 * receive each call as is, and nothing here says which calls must come in which order.
 */
using Events.Domain.Entities;

namespace Events.Analytics
{
    /// <summary>
    /// Sends app, screen and feature usage events to analytics.
    /// Analytics events sent by the app. MultyAnalyticsService forwards each call to several
    /// implementations, so every member added here must also be forwarded there.
    /// </summary>
    public interface IAnalyticsService
    {
        void TrackApplicationBecomeActive();
        void TrackApplicationBecomeInactive();

        void TrackScreenBecomeActive(string screenName);
        void TrackScreenBecomeInactive(string screenName);

        void TrackMenuItemBecomeActive(string menuItem);
        void TrackMenuItemBecomeInactive(string menuItem);

        void TrackSignOutInitiated(string fromScreen);
        void TrackSpeakerDetailsViewed(string fromScreen, string speakerName);
        /// <summary>
        /// The logged-in state arrives as a string, not a bool, so the caller picks its text form.
        /// </summary>
        void TrackQuestionSent(string isLoggedIn, string sessionTitle);
        void TrackAlertPushNotificationViewed();
        void TrackAlertComingSoonViewedSingle(string action);
        void TrackAlertComingSoonViewedCombined(string action);

        void TrackUpdatedNotificationsRecievedEvent();
        void TrackScheduleUpdatedEvent();
        void TrackSignOutConfirmedEvent();
        void TrackAuthcompletedEvent(string method);
        void TrackAuthByNameStartedEvent();
        void TrackAuthVKStartedEvent();
        void TrackQuestionDeletedEvent();
        void TrackQuestionWrittenEvent(string sessionTitle);
        void TrackQuestionsViewedEvent(string fromButton, string sessionTitle);
        void TrackFavoriteMarkedEvent(string fromScreen, string sessionTitle);
        void TrackFavoriteRemovedEvent(string fromScreen, string sessionTitle);
        void TrackSessionDetailsViewedEvent(string fromScreen, string sessionTitle);
        /// <summary>
        /// The flag is passed through unchanged, and each implementation decides how to report it.
        /// </summary>
        void TrackNowOnViewedEventActive(bool empty);
        void TrackNowOnViewedEventInactive(bool empty);
        void TrackDocumentOpenedEvent(string title);
        void TrackDocumentDownloadStartedEvent(string title);
        void TrackDocumentDownloadCancelledEvent(string title);
        void TrackGallerySwipedEvent(string pageNumber);
        void TrackAndroidGalleryTextRead(string pageNumber);
        void TrackSideBarEvent(bool visible);
        void TrackApplicationOpened();
        void TrackApplicationWasOpened();
        void TrackDevSiteOpenedEvent();
        /// <summary>
        /// Takes the whole event entity, not a title, so an implementation can pick which of its
        /// fields to send.
        /// </summary>
        void TrackEventIsFavoriteToggled(bool isFavorite, BaseEventEntity eventEntity);
    }
}
