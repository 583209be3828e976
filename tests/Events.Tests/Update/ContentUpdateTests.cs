using System;
using System.IO;
using System.Linq;
using Android.App;
using Cirrious.CrossCore;
using Events.Android.Services;
using Events.DAL;
using Events.Services;
using Xunit;

namespace Events.Tests.Update
{
    /// <summary>
    /// The content update as the app runs it: the conference screen asks AndroidUpdateService for
    /// a check, the timetable applies a downloaded update when it resumes and schedules the next
    /// check, whose alarm starts the service again. The server stand-in's content host serves a
    /// copy of the bundled snapshot, whose data version and one session title the test changes.
    /// </summary>
    [Collection("Android host")]
    public sealed class ContentUpdateTests : IDisposable
    {
        private const string Bundled = "Building offline-first apps";
        private const string Revised = "Building offline-first apps, revised";

        private readonly ServerStandIn _server = ServerStandIn.ContentHost();
        private readonly string _event;
        private readonly System.Collections.Generic.List<AndroidHost.LogEntry> _log = new System.Collections.Generic.List<AndroidHost.LogEntry>();

        public ContentUpdateTests()
        {
            _event = _server.AddConference(1001, "bundled/event-1001");
            AndroidHost.Logged += OnLogged;
        }

        private void OnLogged(AndroidHost.LogEntry entry)
        {
            lock (_log)
                _log.Add(entry);
        }

        public void Dispose()
        {
            AndroidHost.Logged -= OnLogged;
            Phone.CloseDialogs();
            _server.Dispose();
        }

        /// <summary>
        /// The server publishes a newer data version in which one session has the given title.
        /// </summary>
        private void Publish(string version, string from, string to)
        {
            File.WriteAllText(Path.Combine(_event, "DataVersion.txt"), version);
            var content = Path.Combine(_event, "UpdatedContent.json");
            File.WriteAllText(content, File.ReadAllText(content).Replace("\"" + from + "\"", "\"" + to + "\""));
        }

        private static string[] ScheduleTitles()
        {
            return Mvx.Resolve<IScheduleCalculatorService>().Schedule.EventsAndVisibleTracks.Select(e => e.Title).ToArray();
        }

        /// <summary>
        /// The user goes to another page of the menu and then to the talks' timetable.
        /// </summary>
        private static void ReturnToTimetable()
        {
            Phone.Menu("What's on");
            Phone.Menu("Talks");
        }

        /// <summary>
        /// Starts something and runs the app until done holds, for at most 20 s.
        /// </summary>
        private static void RunUntil(Action start, Func<bool> done)
        {
            start();
            for (var i = 0; i < 200 && !done(); i++)
                AndroidHost.RunUntilIdle(20, 100);
            AndroidHost.RunUntilIdle();
        }

        /// <summary>
        /// Starts an update check and returns how the update service reported its end.
        /// </summary>
        private string Check(Action start)
        {
            var seen = Logged(CheckEnded).Length;
            RunUntil(start, () => Logged(CheckEnded).Length > seen);
            return Logged(CheckEnded).Skip(seen).FirstOrDefault();
        }

        /// <summary>
        /// Returns to the timetable and runs the app until the update service reports an applied
        /// update; false when none comes.
        /// </summary>
        private bool ApplyOnReturn()
        {
            var applied = 0;
            EventHandler handler = (s, e) => applied++;
            Mvx.Resolve<IUpdateService>().UpdateApplied += handler;
            RunUntil(ReturnToTimetable, () => applied > 0);
            AndroidHost.RunUntilIdle(300);
            Mvx.Resolve<IUpdateService>().UpdateApplied -= handler;
            return applied > 0;
        }

        private string[] Logged(string text)
        {
            lock (_log)
                return _log.Where(e => e.Message.StartsWith(text)).Select(e => e.Message).ToArray();
        }

        private int UpdateRequests()
        {
            lock (_log)
                return _log.Count(e => e.Tag == "ActivityManager" && e.Message.Contains("AndroidUpdateService#request_update"));
        }

        private const string CheckEnded = "Finish loading content! Succesfully: ";

        [Fact]
        public void ANewerVersionOnTheServerReachesTheScheduleThenTheAlarmBringsTheNextOne()
        {
            AndroidHost.RunUntilIdle();
            var screen = Phone.ToMenu();
            var crashes = AndroidHost.Crashes.Count;
            Assert.Contains(Bundled, ScheduleTitles());
            Publish("2026-01-02T00:00:00Z", Bundled, Revised);

            // What the conference screen asks for when it starts; the timetable applies the
            // download when the user comes back to it.
            Assert.Equal(CheckEnded + "True", Check(() => AndroidUpdateService.RequestUpdate(screen)));
            Assert.Contains(Bundled, ScheduleTitles());
            var dialogs = AndroidHost.Dialogs.Count;
            Assert.True(ApplyOnReturn());
            var titles = ScheduleTitles();
            Assert.Contains(Revised, titles);
            Assert.DoesNotContain(Bundled, titles);
            Assert.Equal(Revised, Mvx.Resolve<ISessionsAccessor>().Find(103).Title);
            Assert.True(AndroidHost.Dialogs.Count > dialogs);

            // The timetable scheduled the next check: its alarm fetches the version after it.
            Publish("2026-01-03T00:00:00Z", Revised, Bundled);
            var requests = UpdateRequests();
            Assert.Equal(CheckEnded + "True", Check(() => AndroidHost.AdvanceTime(5 * 60 * 1000 + 1000)));
            Assert.Equal(requests + 1, UpdateRequests());
            Assert.True(ApplyOnReturn());
            Assert.Contains(Bundled, ScheduleTitles());

            // With nothing newer the next alarm's check downloads no update, and after
            // cancel_timer no alarm comes.
            Assert.Equal(CheckEnded + "False", Check(() => AndroidHost.AdvanceTime(5 * 60 * 1000)));
            AndroidUpdateService.CancelTimer(screen);
            AndroidHost.AdvanceTime(10 * 60 * 1000);
            Assert.Equal(requests + 2, UpdateRequests());
            Assert.Equal(crashes, AndroidHost.Crashes.Count);
        }

        [Fact]
        public void WithTheServerUnreachableTheAppKeepsItsDataAndLogsTheFailure()
        {
            AndroidHost.RunUntilIdle();
            var screen = Phone.ToMenu();
            var before = ScheduleTitles();
            var dialogs = AndroidHost.Dialogs.Count;
            Environment.SetEnvironmentVariable("EVENTS_SERVER", "http://127.0.0.1:" + ServerStandIn.FreePort());

            Assert.Equal(CheckEnded + "False", Check(() => AndroidUpdateService.RequestUpdate(screen)));
            Assert.Single(Logged("Failed to check for updates: System.Net.WebException"));
            ReturnToTimetable();
            AndroidHost.RunUntilIdle(500);
            Assert.Equal(before, ScheduleTitles());
            Assert.Equal(Bundled, Mvx.Resolve<ISessionsAccessor>().Find(103).Title);
            Assert.Equal(dialogs, AndroidHost.Dialogs.Count);
        }
    }
}
