/*
 * Checks the schedule's rules against the app already started on the Android host, using
 * hand-built sessions where a rule needs exact times and the bundled programme elsewhere. The
 * tests cover time curvature, the what's-on window, overlap and room markers among favourites, and
 * reminder timing, cancelling and merging. Hand-built sessions reach the view models through a
 * list that poses as the sessions accessor. Favourites are written into the current conference's
 * id storage, which the other tests of the collection share, so they are removed again before the
 * test ends. Reminders are driven by advancing the host's clock and reading the dialogs it holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Cirrious.CrossCore;
using Events.Android.Services.Notifications;
using Events.Android.Views;
using Events.DAL;
using Events.DAL.Accessors;
using Events.Data.Domain;
using Events.Domain.Entities;
using Events.Logging;
using Events.Services;
using Events.Services.TimeCurvature;
using Events.Utils;
using Events.ViewModels;
using Xunit;

namespace Events.Tests.Schedule
{
    /// <summary>
    /// The rules the schedule rests on, on the app started from the bundled programme: time curvature,
    /// the what's-on window, overlap markers among favourites, reminder times and their cancelling.
    /// </summary>
    [Collection("Android host")]
    public class ScheduleRulesTests
    {
        /// <summary>
        /// A session accessor over a plain list, for view models that only ever read the whole
        /// list; every other query throws, so a view model that starts using one fails the test
        /// instead of quietly getting no data.
        /// </summary>
        private sealed class Sessions : List<EventShortEntity>, ISessionsAccessor
        {
            public Sessions(params EventShortEntity[] sessions) : base(sessions) { }
            /// <summary>
            /// Returns the list itself, not a copy, so indexing the test's Sessions object reaches
            /// the same entities the view model sees.
            /// </summary>
            public List<EventShortEntity> All() { return this; }
            public List<EventShortEntity> AllForLocation(int location) { throw new NotSupportedException(); }
            public List<EventShortEntity> AllForSpeakerId(int speakerId) { throw new NotSupportedException(); }
            public List<EventShortEntity> AllForTrackId(int trackId) { throw new NotSupportedException(); }
            public EventEntity Find(int id) { throw new NotSupportedException(); }
            public EventEntity Find(EventShortEntity shortEntity) { throw new NotSupportedException(); }
            public int EventsCountForTrackId(int trackId) { throw new NotSupportedException(); }
            public bool CheckExists(int eventId) { throw new NotSupportedException(); }
            public List<EventShortEntity> AllSortedByLocalStartTime() { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Curvature intervals given as arguments; each All call returns a new list over the same
        /// entities.
        /// </summary>
        private sealed class Curvatures : ITimeCurvatureAccessor
        {
            private readonly TimeCurvatureEntity[] _all;
            public Curvatures(params TimeCurvatureEntity[] all) { _all = all; }
            public List<TimeCurvatureEntity> All() { return _all.ToList(); }
        }

        /// <summary>
        /// Every session sits in one hall, whose Id and Position are both the hall number and whose
        /// name is "Hall " plus that number; the style defaults to an ordinary session.
        /// </summary>
        private static EventShortEntity Session(int id, string title, DateTime startUtc, DateTime endUtc, int hall, EventStyle style = EventStyle.SessionEvent)
        {
            return new EventShortEntity { Id = id, Title = title, StartTimeUtc = startUtc, EndTimeUtc = endUtc, Style = style,
                LocationList = new List<LocationEntity> { new LocationEntity { Id = hall, Position = hall, Name = "Hall " + hall } } };
        }

        /// <summary>
        /// True when any dialog the host holds, dismissed or not, has exactly this message.
        /// </summary>
        private static bool Shows(string message)
        {
            return AndroidHost.Dialogs.Any(d => AndroidHost.DialogMessage(d) == message);
        }

        /// <summary>
        /// Closes the newest dialog with this message through its button labelled with the
        /// notification's cancel text, then lets the app finish what the click started.
        /// </summary>
        private static void Dismiss(string message)
        {
            var dialog = AndroidHost.Dialogs.Last(d => AndroidHost.DialogMessage(d) == message);
            AndroidHost.ClickDialog(dialog, AndroidHost.DialogButtons(dialog).First(b => b.Value == Strings.Notification_cancel_button).Key);
            AndroidHost.RunUntilIdle();
        }

        [Fact]
        public void CurvatureScalesItsIntervalsADayBreakTakesNoHeightAndTheTimetableFollows()
        {
            AndroidHost.RunUntilIdle();
            // Conference time (UTC+3); the curvature is stored in UTC: 12:00-13:00 at half height. One at
            // 16:00-20:00 runs into the day break, which takes precedence.
            var day = new DateTime(2026, 12, 20);
            var calculator = new TimeCurvatureCalculator(Mvx.Resolve<IConferenceManager>().CurrentConference);
            // The day break covers 18:00 to 08:00 the next morning, given in hours from midnight
            // of 20 December.
            calculator.AddDayBreak(new DateTimeInterval(day.AddHours(18), day.AddHours(32)));
            // The two intervals are given in UTC, three hours behind conference time: 09:00-10:00
            // UTC is 12:00-13:00 and 13:00-17:00 UTC is 16:00-20:00.
            calculator.LoadTimeIntervals(new Curvatures(new TimeCurvatureEntity { StartUtc = day.AddHours(9), EndUtc = day.AddHours(10), CurvatureFactor = 0.5f },
                new TimeCurvatureEntity { StartUtc = day.AddHours(13), EndUtc = day.AddHours(17), CurvatureFactor = 0.5f }));

            // 10:00 to 14:00 at 2 pixels a minute: 10:00-12:00 gives 120 minutes, 12:00-13:00 at
            // half height gives 30, 13:00-14:00 gives 60, so 210 minutes make 420 pixels.
            Assert.Equal(2 * (120 + 30 + 60), calculator.CalculateHeightInPixels(day.AddHours(10), day.AddHours(14), 2f));
            // 17:00 to 09:00 the next day at 1 pixel a minute: 17:00-18:00 counts the full 60
            // although it lies in the half-height interval, the day break up to 08:00 adds 0, and
            // 08:00-09:00 adds 60.
            Assert.Equal(60 + 0 + 60, calculator.CalculateHeightInPixels(day.AddHours(17), day.AddHours(33), 1f));

            // The bundled programme: lunch lies in a half-height interval, and the second day starts
            // right after the first one's last session and the room for its header.
            var schedule = Mvx.Resolve<IScheduleCalculatorService>().Schedule;
            var registration = schedule.Events.Single(e => e.Title == "Registration and coffee");
            // Minutes is the tile's height, not its length: lunch lies in a half-height interval
            // and gets 30.
            Assert.Equal(new[] { 60, 30 }, new[] { registration.Minutes, schedule.Events.Single(e => e.Title == "Lunch").Minutes });
            // The bottom of day one: the largest Y plus height among tiles placed above the second
            // day break.
            var lastOfDayOne = schedule.Events.Where(e => e.Y < schedule.DayBreaks[1].Y).Max(e => e.Y + e.Minutes);
            // The second break starts where day one's last tile ends, and day two's first session
            // lies 30 below it, the room its header takes.
            Assert.Equal(new[] { lastOfDayOne, lastOfDayOne + 30 }, new[] { schedule.DayBreaks[1].Y, schedule.Events.Single(e => e.Title == "Designing a schedule grid").Y });
        }

        [Fact]
        public void WhatsOnHoldsWhatRunsNowThenWhatStartsWithinAQuarterOfAnHour()
        {
            AndroidHost.RunUntilIdle();
            // The host's current time, so the window is measured from the clock the view model
            // reads.
            var now = EVDateTime.UtcNow;
            // Sessions placed around the window's edges: one that ended a minute ago, one running,
            // a filler running at the same time, one starting in 14 minutes and one in 16.
            var sessions = new Sessions(
                Session(9001, "Ended", now.AddMinutes(-60), now.AddMinutes(-1), 0),
                Session(9002, "Running", now.AddMinutes(-30), now.AddMinutes(30), 0),
                Session(9003, "Coffee break", now.AddMinutes(-30), now.AddMinutes(30), 1, EventStyle.FillerEvent),
                Session(9004, "Soon", now.AddMinutes(14), now.AddMinutes(60), 1),
                Session(9005, "Later", now.AddMinutes(16), now.AddMinutes(60), 1));

            var whatsOn = new WhatsOnListViewModel(sessions, LoggerFactory.Create<ScheduleRulesTests>(), Mvx.Resolve<NotificationCenter>());
            // Only two sections, "now" and "soon", with the running session under the first and
            // the one starting in 14 minutes under the second; the filler, the ended session and
            // the one 16 minutes away are all left out.
            Assert.Equal(new[] { Strings.Whats_on_section_now, Strings.Whats_on_sections_soon }, whatsOn.Sections);
            Assert.Equal(new[] { "Running", "Soon" }, whatsOn.Reports.Select(r => r.EventTitle));

            // Only the ended session and the one 16 minutes away: nothing falls in the window, so
            // the list reports itself empty.
            whatsOn = new WhatsOnListViewModel(new Sessions(sessions[0], sessions[4]), LoggerFactory.Create<ScheduleRulesTests>(), Mvx.Resolve<NotificationCenter>());
            Assert.True(whatsOn.IsEmpty);
        }

        [Fact]
        public void FavouritesAreGroupedByDayAndMarkOverlapsAndRoomChanges()
        {
            AndroidHost.RunUntilIdle();
            var storage = Mvx.Resolve<IConferenceManager>().CurrentConference.IdStorage;
            // 07:00 UTC, which is 10:00 in the conference's UTC+3.
            var ten = new DateTime(2026, 12, 20, 7, 0, 0, DateTimeKind.Utc);
            var sessions = new Sessions(
                Session(9101, "A", ten, ten.AddHours(1), 0),
                Session(9102, "B, overlapping A", ten.AddMinutes(30), ten.AddMinutes(90), 1),
                Session(9103, "C, in B's room", ten.AddHours(3), ten.AddHours(4), 1),
                Session(9104, "D, next day", ten.AddDays(1), ten.AddDays(1).AddHours(1), 1),
                Session(9105, "Not a favourite", ten, ten.AddHours(1), 2),
                Session(9106, "E, no room", ten.AddHours(5), ten.AddHours(6), 0),
                Session(9107, "F, in hall 0 after E", ten.AddHours(6), ten.AddHours(7), 0));
            // E is the sixth session, index 5, and loses its only hall.
            sessions[5].LocationList.Clear();
            // Listed in order of start time, the order the reports are expected in; 9105 stays out
            // of the favourites.
            var ids = new[] { 9101, 9102, 9103, 9106, 9107, 9104 };
            foreach (var id in ids)
                storage.AddIdForKey(id, IdStorageKeys.FavoriteKey);
            try
            {
                var favourites = new FavoritesListViewModel(Mvx.Resolve<IConferenceManager>(), sessions, LoggerFactory.Create<ScheduleRulesTests>(), Mvx.Resolve<NotificationCenter>());
                // D starts on the next day, so the favourites split into two days, five sessions
                // on the first and one on the second.
                Assert.Equal(new[] { new DateTime(2026, 12, 20), new DateTime(2026, 12, 21) }, favourites.DayDates);
                Assert.Equal(new[] { 5, 1 }, favourites.Cells.Select(c => c.Count));
                var rows = favourites.Reports;
                Assert.Equal(ids, rows.Select(r => r.Id));
                // Only B is marked at its beginning, because it starts at 07:30 while A runs until
                // 08:00.
                Assert.Equal(new[] { false, true, false, false, false, false }, rows.Select(r => r.IntersectionFlags.Beginning));
                // Only A is marked at its end, because it ends while B is already running.
                Assert.Equal(new[] { true, false, false, false, false, false }, rows.Select(r => r.IntersectionFlags.End));
                // Only C hides its hall: the favourite before it, B, is in the same hall 1; F
                // shows hall 0 after E, which has no hall.
                Assert.Equal(new[] { true, true, false, true, true, true }, rows.Select(r => r.ShouldDisplayLocation));
            }
            finally
            {
                // The id storage belongs to the shared conference, so the favourites are removed
                // even when an assertion fails.
                foreach (var id in ids)
                    storage.RemoveIdForKey(id, IdStorageKeys.FavoriteKey);
            }
        }

        [Fact]
        public void AReminderComesFiveMinutesAheadUnlessCancelledAndTwoAtOnceBecomeOne()
        {
            AndroidHost.RunUntilIdle();
            // Reminders are expected as dialogs in the conference screen, so that screen must be
            // in front.
            Assert.IsType<ConferencePresentationView>(AndroidHost.CurrentActivity);
            var scheduler = Mvx.Resolve<INotificationsScheduler>();
            // Each reminder uses its id both as its own id and as the session's, and its message
            // names that id.
            Func<int, DateTime, FavoriteNotification> reminder = (id, start) => new FavoriteNotification { Id = id, EventId = id, Message = "Session " + id, TimeUtc = start };
            // The reminder for a start ten minutes ahead is due five minutes from now.
            var start1 = AndroidHost.Now.AddMinutes(10);
            scheduler.ScheduleFavoriteNotification(reminder(9201, start1), 5d);
            scheduler.ScheduleFavoriteNotification(reminder(9202, start1.AddMinutes(1)), 5d);
            // 9202 would fall due a minute after 9201 but is cancelled before the clock moves.
            scheduler.StopSchedulingNotification(reminder(9202, start1.AddMinutes(1)), Events.Android.Services.Notifications.Entities.NotificationKind.Favorites);

            // After four minutes nothing is due yet.
            AndroidHost.AdvanceTime(4 * 60 * 1000);
            Assert.False(Shows("Session 9201"));
            // One more minute and a second pass 9201's due time of five minutes.
            AndroidHost.AdvanceTime(60 * 1000 + 1000);
            Assert.True(Shows("Session 9201"));
            Dismiss("Session 9201");
            // The clock now stands past the time 9202 was due, and its dialog never appeared.
            AndroidHost.AdvanceTime(2 * 60 * 1000);
            Assert.False(Shows("Session 9202"));

            // Three reminders share one start time and two more share the minute after it.
            var start2 = AndroidHost.Now.AddMinutes(10);
            scheduler.ScheduleFavoriteNotification(reminder(9203, start2), 5d);
            scheduler.ScheduleFavoriteNotification(reminder(9204, start2), 5d);
            scheduler.ScheduleFavoriteNotification(reminder(9205, start2), 5d);
            // Two more at the next minute: each start time keeps its own combined reminder.
            scheduler.ScheduleFavoriteNotification(reminder(9206, start2.AddMinutes(1)), 5d);
            scheduler.ScheduleFavoriteNotification(reminder(9207, start2.AddMinutes(1)), 5d);
            AndroidHost.AdvanceTime(5 * 60 * 1000 + 1000);
            // At five minutes and a second the three due together appear as one dialog with the
            // combined title, while the pair a minute later is not yet due.
            Assert.Single(AndroidHost.Dialogs, d => AndroidHost.DialogMessage(d) == Strings.Notification_some_reports_title);
            Assert.False(Shows("Session 9203") || Shows("Session 9204") || Shows("Session 9205"));
            Dismiss(Strings.Notification_some_reports_title);
            // A minute on, the pair's own combined dialog appears.
            AndroidHost.AdvanceTime(60 * 1000);
            Assert.True(Shows(Strings.Notification_some_reports_title));
            Dismiss(Strings.Notification_some_reports_title);
        }
    }
}
