/*
 * Holds analytics event names as compile-time string constants. Because they are const, each value
 * is copied into the calling code when that code compiles, so a changed value only reaches callers
 * once they are rebuilt. Most entries are fixed names. Two of them are format strings with one
 * placeholder.
 */
namespace Events.Analytics
{
    public static class AnalyticsDefaults
    {
        public const string SignOutInitiatedEventName = "Sign Out Initiated";
        public const string SpeakerDetailsViewedEventName = "Speaker Details Viewed";
        public const string QuestionSentEventName = "Question Sent";
        public const string TrackAlertPushNotificationViewedEventName = "Alert Push Notification Viewed";
        /// <summary>
        /// The Single and Combined variants differ only in their suffix, so they are tracked as two
        /// separate event names.
        /// </summary>
        public const string TrackAlertComingSoonViewedSingleEventName = "Alert Coming Soon Viewed - Single";
        public const string TrackAlertComingSoonViewedCombinedEventName = "Alert Coming Soon Viewed - Combined";
        public const string UpdatedNotificationsRecievedEventName = "Updated Notifications Received";
        public const string UpdatedScheduleReceivedEventName = "Updated Schedule Received";
        public const string TrackSideBarEventName = "Sidebar Opened";
        public const string ChatMessageSentEventName = "Chat Message Sent";
        public const string SendChatMessageEventName = "Send Chat Message";

        public const string SignOutConfirmedEventName = "Sign Out Confirmed";
        public const string TrackAuthcompletedEventName = "Autorization Completed";

		public const string AuthByNameStartedEventName = "Authorized by Name";
        public const string AuthVKStartedEventName = "Autorization via VK Started";
        public const string QuestionDeleted = "Question Deleted";
        public const string QuestionWritten = "Question Written";
        public const string QuestionViewedEventName = "Questions Viewed";
        public const string FavoriteMarked = "Favorite Marked";
        public const string FavoriteRemoved = "Favorite Removed";
        public const string SessionDetailsViewed = "Session Details Viewed";
        public const string NowOnViewedName = "Now On Viewed";
        public const string DocumentOpenedName = "Document Opened";
        public const string DocumentDownloadStartedName = "Document Download Started";
        public const string DocumentDownloadCancelledName = "Document Download Canceled";
        public const string GallerySwipedName = "Gallery Swiped";
        public const string AndroidGalleryTextReadEventName = "Gallery Text Read";
        public const string DevSiteOpenedName = "DevSite Opened";

        /// <summary>
        /// "App opened" here and "App was opened" below are different strings, so a tally by name
        /// counts them as two distinct events.
        /// </summary>
        public const string ApplicationOpenedEventName = "App opened";

        public const string ApplicationWasOpenedEventName = "App was opened";
        public const string ApplicationIsInForegroundEventName = "App is active";
        /// <summary>
        /// With string.Format, a screen name such as Schedule fills {0} and gives "Screen:
        /// Schedule". If the braces are removed, the format returns the text unchanged and ignores
        /// the argument.
        /// </summary>
        public const string ScreenIsInForegroundEventNameFormat = "Screen: {0}";
        /// <summary>
        /// Filled the same way as the screen format, so "Map" gives "MenuItem: Map".
        /// </summary>
        public const string MenuItemIsInForegroundEventNameFormat = "MenuItem: {0}";
        public const string EventBecomeFavoriteEventName = "Presentation become favorite";
        public const string EventCeasedToBeFavoriteEventName = "Presentation ceased to be favorite";
    }
}
