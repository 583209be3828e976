using System.Collections.Generic;
using Events.Utils;
using Xunit;

namespace Events.Tests.Core
{
    public class NotificationCenterTests
    {
        [Fact]
        public void PostReachesOnlyTheObserversOfThatNotification()
        {
            var center = new NotificationCenter();
            var received = new List<string>();
            center.AddObserverForNotification(StandartNotificationsList.UpdateApplied, (s, e) => received.Add("applied"));
            center.AddObserverForNotification(new[] { StandartNotificationsList.FavoritesHasChanged, StandartNotificationsList.UpdateApplied },
                (s, e) => received.Add("favorites:" + e.UserInfo[StandartNotificationKeys.FavoriteId]));

            center.PostNotification(this, StandartNotificationsList.FavoritesHasChanged,
                new Dictionary<StandartNotificationKeys, object> { { StandartNotificationKeys.FavoriteId, 7 } });
            center.PostNotification(this, StandartNotificationsList.MeetingsUpdated);

            Assert.Equal(new[] { "favorites:7" }, received);
        }

        [Fact]
        public void FilterAndRemovalStopDelivery()
        {
            var center = new NotificationCenter();
            var count = 0;
            System.EventHandler<NotificationEventArgs> handler = (s, e) => count++;
            center.AddObserverForNotification(StandartNotificationsList.UpdateDownloaded, handler);
            center.AddObserverForNotification(StandartNotificationsList.UpdateDownloaded, (s, e) => count += 100, (s, e) => s is string);

            center.PostNotification(this, StandartNotificationsList.UpdateDownloaded);
            center.RemoveObserver(StandartNotificationsList.UpdateDownloaded, handler);
            center.PostNotification(this, StandartNotificationsList.UpdateDownloaded);
            center.PostNotification("sender", StandartNotificationsList.UpdateDownloaded);

            Assert.Equal(101, count);
        }
    }
}
