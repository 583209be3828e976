/*
 * Checks that a WhatsOnNotification written with ToBundle and read back by SetupFromBundle on a
 * fresh instance keeps its id, message, UTC time and its favourite notifications in order.
 */
using System;
using Events.Android.Services.Notifications;
using Events.Android.Services.Notifications.Entities;
using Xunit;

namespace Events.Tests.Android
{
    /// <summary>
    /// Scheduled notifications travel in the alarm's intent as bundles and are rebuilt from them
    /// when the alarm fires.
    /// </summary>
    public class NotificationBundleTests
    {
        [Fact]
        public void WhatsOnNotificationKeepsItsFavouritesThroughTheBundle()
        {
            // One fixed UTC time is shared by the notification and both favourites, so any shift
            // during the round trip shows as an unequal value.
            var time = new DateTime(2030, 5, 6, 9, 30, 0, DateTimeKind.Utc);
            var whatsOn = new WhatsOnNotification { Id = 3, Title = "On now", Message = "Sessions start", TimeUtc = time };
            whatsOn.Favorites.Add(new FavoriteNotification { Id = 11, EventId = 11, Message = "Keynote", TimeUtc = time });
            whatsOn.Favorites.Add(new FavoriteNotification { Id = 12, EventId = 12, Message = "Workshop", TimeUtc = time });

            var restored = new WhatsOnNotification();
            restored.SetupFromBundle(whatsOn.ToBundle());

            Assert.Equal(3, restored.Id);
            Assert.Equal("Sessions start", restored.Message);
            Assert.Equal(time, restored.TimeUtc);
            // The event ids and messages are compared as ordered arrays, which checks both how
            // many favourites come back and their order.
            Assert.Equal(new[] { 11, 12 }, restored.Favorites.ConvertAll(f => f.EventId));
            Assert.Equal(new[] { "Keynote", "Workshop" }, restored.Favorites.ConvertAll(f => f.Message));
        }
    }
}
