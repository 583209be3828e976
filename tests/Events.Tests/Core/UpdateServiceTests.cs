using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Cirrious.CrossCore;
using Events.DAL;
using Events.DAL.Accessors.Interface;
using Events.Domain.Entities;
using Events.Services;
using Events.Services.Notifications;
using Events.Services.Update;
using Xunit;

namespace Events.Tests.Core
{
    /// <summary>
    /// The update check of the open conference against a content server on this machine, which
    /// the REST client reaches through EVENTS_SERVER, then the update applied.
    /// </summary>
    public class UpdateServiceTests : IDisposable
    {
        private readonly HttpListener _server = new HttpListener();
        private readonly Dictionary<string, string> _files = new Dictionary<string, string>();

        public UpdateServiceTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _server.Prefixes.Add("http://*:" + port + "/");
            _server.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            Environment.SetEnvironmentVariable("EVENTS_SERVER", "http://127.0.0.1:" + port);
        }

        private void Serve()
        {
            while (_server.IsListening)
            {
                try
                {
                    var context = _server.GetContext();
                    string body;
                    var file = context.Request.Url.AbsolutePath.Split('/').Last();
                    lock (_files)
                        context.Response.StatusCode = _files.TryGetValue(file, out body) ? 200 : 404;
                    var bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("EVENTS_SERVER", null);
            _server.Stop();
        }

        private sealed class RecordingNotifications : AbstractNotificationService
        {
            public readonly List<string> Scheduled = new List<string>();
            public override void ScheduleNotification(int eventId, NotificationType type, int objectId) { Scheduled.Add(type + ":" + objectId); }
            public override void StopScheluleNotification(int eventId, NotificationType type, int objectId) { }
            public override void StopAllScheduleNotifications(int eventId, NotificationType type) { }
        }

        private sealed class NoImageCache : IMvxCacheLoader
        {
            public System.Threading.Tasks.Task<bool> DownloadToCache(string url) { return System.Threading.Tasks.Task.FromResult(false); }
        }

        [Fact]
        public void NewerContentIsDownloadedThenAppliedInTheConferenceTimeZone()
        {
            var conference = TestApp.OpenNewConference();
            var notifications = new RecordingNotifications();
            Mvx.RegisterSingleton<AbstractNotificationService>(notifications);
            Mvx.RegisterSingleton<IMvxCacheLoader>(new NoImageCache());
            // The bundled database carries the conference's own row.
            using (var connection = Mvx.Resolve<ISQLiteConnectionProvider>().Create(conference.Context))
            {
                connection.CreateTable(typeof(ConferenceEntity));
                connection.Insert(new ConferenceEntity { Id = conference.Id });
            }
            var zone = TimeZoneInfo.CreateCustomTimeZone("Conference", TimeSpan.FromHours(3), "Conference", "Conference");
            lock (_files)
            {
                _files["ConferenceInfo.json"] = "{\"dataVersion\":\"2024-05-01T00:00:00Z\"}";
                _files["Timezone.txt"] = zone.ToSerializedString();
                _files["Settings.xml"] = TestApp.ConferenceXml(conference.Id, "<WhatsOn/>");
                _files["UpdatedContent.json"] = "{\"speakers\":[{\"id\":1,\"FirstName\":\"Ann\",\"LastName\":\"Lee\"}],"
                    + "\"sessions\":[{\"id\":10,\"style\":0,\"title\":\"Opening\",\"startTime\":\"2030-06-01T10:00:00\","
                    + "\"endTime\":\"2030-06-01T11:00:00\",\"speakersIds\":[1]}],\"tracks\":[],\"locations\":[]}";
                _files["ExtendedUpdatedContent.json"] = "{\"afterparty\":[],\"curvature_of_time\":[],"
                    + "\"documents\":[{\"id\":3,\"Name\":\"Guide\",\"FileName\":\"guide.pdf\",\"UniqueName\":\"guide-3.pdf\"}]}";
                _files["Attendees.json"] = "[{\"id\":2,\"FirstName\":\"Bob\",\"LastName\":\"Ray\"}]";
                _files["Places.json"] = "[]";
                _files["IndoorMap.json"] = "[]";
                _files["NotificationsContent.json"] = "[{\"id\":7,\"Time\":\"2030-06-01T09:00:00\",\"Title\":\"Doors open\"}]";
            }
            var updateService = Mvx.Resolve<IUpdateService>();
            var downloads = 0;
            updateService.UpdateDownload += (s, e) => downloads++;

            updateService.CheckForUpdatesAsync().Wait();
            Assert.Equal(1, downloads);
            Assert.True(updateService.ApplyUpdate());

            var session = Mvx.Resolve<ISessionsAccessor>().Find(10);
            Assert.Equal("Opening", session.Title);
            Assert.Equal(new DateTime(2030, 6, 1, 7, 0, 0, DateTimeKind.Utc), session.StartTimeUtc);
            Assert.Equal(TimeSpan.FromHours(3), Mvx.Resolve<IConferenceAccessor>().GetById(conference.Id).TimeZone.BaseUtcOffset);
            Assert.Equal(new[] { "Guide" }, Mvx.Resolve<IDocumentAccessor>().All().Select(d => d.Name));
            Assert.Equal(new[] { "Lee" }, Mvx.Resolve<DAL.IContactAccessor>().AllSpeakers<ContactShortEntity>().Select(c => c.LastName));
            Assert.Equal(2, Mvx.Resolve<DAL.IContactAccessor>().All<ContactShortEntity>().Count);
            Assert.Contains("Conference:7", notifications.Scheduled);
            Assert.False(VersionsHelper.ShouldUpdate("content"));
        }
    }
}
