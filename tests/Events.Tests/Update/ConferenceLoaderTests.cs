using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Cirrious.CrossCore;
using Events.DAL;
using Events.DAL.Accessors.Interface;
using Events.Domain.Entities;
using Events.Net.Reachability;
using Events.Services;
using Events.Services.LazyLoad;
using Events.Services.Notifications;
using Events.Services.Update;
using Events.Tests.Core;
using Xunit;

namespace Events.Tests.Update
{
    /// <summary>
    /// A conference opened for the first time is loaded from the server stand-in's content host
    /// by ConferenceLoader, with every strategy: its data in its time zone, its notifications
    /// scheduled, and its images in the conference folder.
    /// </summary>
    public class ConferenceLoaderTests
    {
        /// <summary>
        /// Always reachable; the change event is never raised and the check never throws.
        /// </summary>
        private sealed class Online : INetworkReachability
        {
            public NetworkStatus InternetConnectionStatus { get { return NetworkStatus.Reachable; } }
            public event EventHandler<NetworkReachabilityStatusChangedEventArgs> ReachabilityChanged;
            public void ThrowIfNetworkIsUnreachable() { }
        }

        /// <summary>
        /// Records each scheduled notification as its type and object id joined by a colon;
        /// stopping does nothing.
        /// </summary>
        private sealed class RecordingNotifications : AbstractNotificationService
        {
            public readonly List<string> Scheduled = new List<string>();
            public override void ScheduleNotification(int eventId, NotificationType type, int objectId) { Scheduled.Add(type + ":" + objectId); }
            public override void StopScheluleNotification(int eventId, NotificationType type, int objectId) { }
            public override void StopAllScheduleNotifications(int eventId, NotificationType type) { }
        }

        /// <summary>
        /// Every download to the cache reports false without fetching anything.
        /// </summary>
        private sealed class NoCache : IMvxCacheLoader
        {
            public System.Threading.Tasks.Task<bool> DownloadToCache(string url) { return System.Threading.Tasks.Task.FromResult(false); }
        }

        [Fact]
        public void ANewConferenceGetsTheServersContentNotificationsAndImagesInItsTimeZone()
        {
            var conference = TestApp.OpenNewConference();
            Mvx.RegisterSingleton<INetworkReachability>(new Online());
            var notifications = new RecordingNotifications();
            Mvx.RegisterSingleton<AbstractNotificationService>(notifications);
            Mvx.LazyConstructAndRegisterSingleton<NotificationController, NotificationController>();
            Mvx.RegisterSingleton<IMvxCacheLoader>(new NoCache());
            using (var connection = Mvx.Resolve<ISQLiteConnectionProvider>().Create(conference.Context))
            {
                // The conference gets a row holding only its id; the loader fills in the rest,
                // such as the time zone read later.
                connection.CreateTable(typeof(ConferenceEntity));
                connection.Insert(new ConferenceEntity { Id = conference.Id });
            }
            using (var server = ServerStandIn.ContentHost())
            {
                // The server serves a copy of event-1001 under the new conference's id.
                var copy = server.AddConference(conference.Id, "event-1001");
                var settings = Path.Combine(copy, "Settings.xml");
                // Settings.xml is rewritten so the id inside it matches the new conference.
                File.WriteAllText(settings, File.ReadAllText(settings).Replace("id=\"1001\"", "id=\"" + conference.Id + "\""));
                // A notification still to come, whatever the day the test runs.
                File.WriteAllText(Path.Combine(copy, "NotificationsContent.json"), "[{\"id\":7,\"Time\":\"2099-06-01T09:00:00\",\"Title\":\"Doors open\"}]");

                // Waits for the whole load, so the assertions below see its result.
                Mvx.Resolve<IConferenceLoader>().LoadAsync(conference).Wait();

                Assert.Contains("Closing keynote: what comes next", Mvx.Resolve<ISessionsAccessor>().All().Select(s => s.Title));
                Assert.Contains("Smirnova", Mvx.Resolve<IContactAccessor>().AllSpeakers<ContactShortEntity>().Select(c => c.LastName));
                Assert.Equal(3, Mvx.Resolve<ILocationAccessor>().All().Count());
                // Times of the content are the conference's (UTC+3).
                Assert.Equal(TimeSpan.FromHours(3), Mvx.Resolve<IConferenceAccessor>().GetById(conference.Id).TimeZone.BaseUtcOffset);
                // Session 102 starts at 10:00 conference time, stored as 07:00 UTC.
                Assert.Equal(new DateTime(2026, 12, 20, 7, 0, 0, DateTimeKind.Utc), Mvx.Resolve<ISessionsAccessor>().Find(102).StartTimeUtc);
                Assert.Equal(new[] { "Conference program", "Venue guide" }, Mvx.Resolve<IDocumentAccessor>().All().Select(d => d.Name));
                // The notification with id 7 from the rewritten file was scheduled as a conference
                // notification.
                Assert.Contains("Conference:7", notifications.Scheduled);
                // After the load the content version no longer asks for an update.
                Assert.False(VersionsHelper.ShouldUpdate("content"));
                var image = Path.Combine(conference.Context.Root, "speaker205_s.png");
                // The images come after the load returns, so the test polls for up to 100 times 50
                // ms, five seconds.
                for (var i = 0; i < 100 && !File.Exists(image); i++)
                    Thread.Sleep(50);
                Assert.True(File.Exists(image));
            }

            // Downloads that fail still complete, more of them than run at once.
            var loaders = Mvx.Resolve<ILazyLoadImageService>();
            var failed = 0;
            for (var i = 0; i < 15; i++)
                loaders.AddLoadTask("http://images.example/missing" + i + ".png", Path.Combine(conference.Context.Root, "missing" + i + ".png"), (s, e) => Interlocked.Increment(ref failed));
            // Waits up to 200 times 50 ms, ten seconds, for all fifteen failures.
            for (var i = 0; i < 200 && failed < 15; i++)
                Thread.Sleep(50);
            Assert.Equal(15, failed);
        }
    }
}
