/*
 * Fans every analytics call out to a list of analytics services, so the rest of the app can hold
 * one service while events reach several backends. The constructor logs the type names of the
 * services it received and keeps the array. Each method then loops over that array in the order
 * given and passes its arguments on unchanged. No state other than that array is shared between
 * calls, and nothing is caught, so a failure in one service surfaces to the caller.
 */
using Events.Domain.Entities;
using Events.Logging;
using System.Linq;

namespace Events.Analytics
{
    public class MultyAnalyticsService : IAnalyticsService
    {
        /// <summary>
        /// The same array passed to the constructor. Its order is the order in which every call
        /// reaches the services, and an empty array turns every method into a no-op.
        /// </summary>
        readonly IAnalyticsService[] _services;

        /// <summary>
        /// Used only once, in the constructor, to record which services were combined.
        /// </summary>
        readonly ILogger _logger = LoggerFactory.Create<MultyAnalyticsService>();

        /// <summary>
        /// Passing null as the whole array makes the Select in the log call throw
        /// ArgumentNullException before the field is set. With two services, for example, the log
        /// line lists both type names separated by a comma.
        /// </summary>
        public MultyAnalyticsService(params IAnalyticsService[] services)
        {
            _logger.Debug("Analytics Services: [ {0} ]",
                string.Join(",", services.Select(s => s.GetType().Name)));
            _services = services;
        }

        #region IAnalyticsService implementation

        public void TrackApplicationBecomeActive()
        {
            // Services are called one after another on the calling thread. If one throws, the
            // exception propagates and the services after it in the array are skipped for this
            // event.
            foreach (var service in _services)
            {
                service.TrackApplicationBecomeActive();
            }
        }

        public void TrackApplicationBecomeInactive()
        {
            foreach (var service in _services)
            {
                service.TrackApplicationBecomeInactive();
            }
        }

        /// <summary>
        /// The screen name is forwarded as is, so each service sees exactly the text the caller
        /// passed, including null.
        /// </summary>
        public void TrackScreenBecomeActive(string screenName)
        {
            foreach (var service in _services)
            {
                service.TrackScreenBecomeActive(screenName);
            }
        }

        public void TrackScreenBecomeInactive(string screenName)
        {
            foreach (var service in _services)
            {
                service.TrackScreenBecomeInactive(screenName);
            }
        }

        public void TrackMenuItemBecomeActive(string menuItem)
        {
            foreach (var service in _services)
            {
                service.TrackMenuItemBecomeActive(menuItem);
            }
        }

        public void TrackMenuItemBecomeInactive(string menuItem)
        {
            foreach (var service in _services)
            {
                service.TrackMenuItemBecomeInactive(menuItem);
            }
        }

        public void TrackSignOutInitiated(string fromScreen)
        {
            foreach (var service in _services)
            {
                service.TrackSignOutInitiated(fromScreen);
            }
        }

        public void TrackSpeakerDetailsViewed(string fromScreen, string speakerName)
        {
            foreach (var service in _services)
            {
                service.TrackSpeakerDetailsViewed(fromScreen, speakerName);
            }
        }

        /// <summary>
        /// The arguments keep their order, the login state first and the session title second, to
        /// match the interface signature.
        /// </summary>
        public void TrackQuestionSent(string isLoggedIn, string sessionTitle)
        {
            foreach (var service in _services)
            {
                service.TrackQuestionSent(isLoggedIn, sessionTitle);
            }
        }

        public void TrackAlertPushNotificationViewed()
        {
            foreach (var service in _services)
            {
                service.TrackAlertPushNotificationViewed();
            }
        }

        public void TrackAlertComingSoonViewedSingle(string action)
        {
            foreach (var service in _services)
            {
                service.TrackAlertComingSoonViewedSingle(action);
            }
        }

        public void TrackAlertComingSoonViewedCombined(string action)
        {
            foreach (var service in _services)
            {
                service.TrackAlertComingSoonViewedCombined(action);
            }
        }

        /// <summary>
        /// Like the other parameterless events, this only relays the call, and each service decides
        /// what it records.
        /// </summary>
        public void TrackUpdatedNotificationsRecievedEvent()
        {
            foreach (var service in _services)
            {
                service.TrackUpdatedNotificationsRecievedEvent();
            }
        }

        public void TrackScheduleUpdatedEvent()
        {
            foreach (var service in _services)
            {
                service.TrackScheduleUpdatedEvent();
            }
        }

        public void TrackSignOutConfirmedEvent()
        {
            foreach (var service in _services)
            {
                service.TrackSignOutConfirmedEvent();
            }
        }

        public void TrackAuthcompletedEvent(string method)
        {
            foreach (var service in _services)
            {
                service.TrackAuthcompletedEvent(method);
            }
        }

        public void TrackAuthByNameStartedEvent()
        {
            foreach (var service in _services)
            {
                service.TrackAuthByNameStartedEvent();
            }
        }

        public void TrackAuthVKStartedEvent()
        {
            foreach (var service in _services)
            {
                service.TrackAuthVKStartedEvent();
            }
        }

        public void TrackQuestionDeletedEvent()
        {
            foreach (var service in _services)
            {
                service.TrackQuestionDeletedEvent();
            }
        }

        public void TrackQuestionWrittenEvent(string sessionTitle)
        {
            foreach (var service in _services)
            {
                service.TrackQuestionWrittenEvent(sessionTitle);
            }
        }

        public void TrackQuestionsViewedEvent(string fromButton, string sessionTitle)
        {
            foreach (var service in _services)
            {
                service.TrackQuestionsViewedEvent(fromButton, sessionTitle);
            }
        }

        public void TrackFavoriteMarkedEvent(string fromScreen, string sessionTitle)
        {
            foreach (var service in _services)
            {
                service.TrackFavoriteMarkedEvent(fromScreen, sessionTitle);
            }
        }

        public void TrackFavoriteRemovedEvent(string fromScreen, string sessionTitle)
        {
            foreach (var service in _services)
            {
                service.TrackFavoriteRemovedEvent(fromScreen, sessionTitle);
            }
        }

        public void TrackSessionDetailsViewedEvent(string fromScreen, string sessionTitle)
        {
            foreach (var service in _services)
            {
                service.TrackSessionDetailsViewedEvent(fromScreen, sessionTitle);
            }
        }

        /// <summary>
        /// The empty flag is not turned into text here, so each service decides how to report a
        /// true or false value.
        /// </summary>
        public void TrackNowOnViewedEventActive(bool empty)
        {
            foreach (var service in _services)
            {
                service.TrackNowOnViewedEventActive(empty);
            }
        }

        public void TrackNowOnViewedEventInactive(bool empty)
        {
            foreach (var service in _services)
            {
                service.TrackNowOnViewedEventInactive(empty);
            }
        }

        public void TrackDocumentOpenedEvent(string title)
        {
            foreach (var service in _services)
            {
                service.TrackDocumentOpenedEvent(title);
            }
        }

        public void TrackDocumentDownloadStartedEvent(string title)
        {
            foreach (var service in _services)
            {
                service.TrackDocumentDownloadStartedEvent(title);
            }
        }

        public void TrackDocumentDownloadCancelledEvent(string title)
        {
            foreach (var service in _services)
            {
                service.TrackDocumentDownloadCancelledEvent(title);
            }
        }

        public void TrackGallerySwipedEvent(string pageNumber)
        {
            foreach (var service in _services)
            {
                service.TrackGallerySwipedEvent(pageNumber);
            }
        }

        public void TrackAndroidGalleryTextRead(string pageNumber)
        {
            foreach (var service in _services)
            {
                service.TrackAndroidGalleryTextRead(pageNumber);
            }
        }

        /// <summary>
        /// The visibility flag goes out as a bool, the same value to every service.
        /// </summary>
        public void TrackSideBarEvent(bool visible)
        {
            foreach (var service in _services)
            {
                service.TrackSideBarEvent(visible);
            }
        }

        public void TrackApplicationOpened()
        {
            foreach (var service in _services)
            {
                service.TrackApplicationOpened();
            }
        }

        public void TrackApplicationWasOpened()
        {
            foreach (var service in _services)
            {
                service.TrackApplicationWasOpened();
            }
        }

        public void TrackDevSiteOpenedEvent()
        {
            foreach (var service in _services)
            {
                service.TrackDevSiteOpenedEvent();
            }
        }

        /// <summary>
        /// Every service gets the same entity instance, so a change one service makes to it is seen
        /// by the services after it.
        /// </summary>
        public void TrackEventIsFavoriteToggled(bool isFavorite, BaseEventEntity eventEntity)
        {
            foreach (var service in _services)
            {
                service.TrackEventIsFavoriteToggled(isFavorite, eventEntity);
            }
        }

        #endregion
    }
}
