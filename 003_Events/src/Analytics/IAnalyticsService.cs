using Events.Domain.Entities;

namespace Events.Analytics
{
    /// <summary>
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
        /// The logged-in state is passed as a string, not a bool.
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
        /// The flag reports whether the list was empty when it was viewed.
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
        void TrackEventIsFavoriteToggled(bool isFavorite, BaseEventEntity eventEntity);
    }
}
