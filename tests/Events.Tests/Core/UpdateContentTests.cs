/*
 * Checks what happens once a TimeZoneUpdateTransport is registered. Content dates without an
 * offset are read as conference-local and turned into UTC, a trailing Z stays UTC, and a null
 * start time stays null.
 */
using System;
using Cirrious.CrossCore;
using Events.Domain.Entities;
using Events.Services.Update.Transport;
using Newtonsoft.Json;
using Xunit;

namespace Events.Tests.Core
{
    public class UpdateContentTests
    {
        [Fact]
        public void ContentDatesAreReadInTheConferenceTimeZone()
        {
            TestApp.Start();
            var zone = TimeZoneInfo.CreateCustomTimeZone("Conference", TimeSpan.FromHours(3), "Conference", "Conference");
            Mvx.RegisterSingleton(new TimeZoneUpdateTransport(zone));

            var local = JsonConvert.DeserializeObject<NotificationEntity>("{\"id\":1,\"Time\":\"2024-06-01T10:00:00\"}");
            var explicitOffset = JsonConvert.DeserializeObject<NotificationEntity>("{\"id\":2,\"Time\":\"2024-06-01T10:00:00Z\"}");
            var track = JsonConvert.DeserializeObject<TrackShortEntity>("{\"id\":3,\"startTime\":null}");

            // 10:00 in a zone three hours ahead of UTC is 07:00 UTC.
            Assert.Equal(new DateTime(2024, 6, 1, 7, 0, 0, DateTimeKind.Utc), local.TimeUtc);
            Assert.Equal(new DateTime(2024, 6, 1, 10, 0, 0, DateTimeKind.Utc), explicitOffset.TimeUtc);
            Assert.Null(track.StartTimeUtc);
        }
    }
}
