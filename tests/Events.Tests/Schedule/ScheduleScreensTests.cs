/*
 * Drives the schedule's screens on the app started from the bundled programme, by tapping views
 * and reading the texts the host lays out. The helpers find images by their drawable, answer
 * dialogs by their button text, open a session through its timetable tile's command, and move the
 * host's clock forward to a given moment. Favourites and ratings change the shared app state:
 * tests that add favourites remove them again, and the timetable test reads the rating button's
 * text instead of assuming it. Reminder times are computed from the sessions' real start times in
 * the conference's time zone, the same way the app formats its messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Events.Android;
using Events.Android.Controls;
using Events.Android.Views;
using Events.DAL;
using Events.Data.Domain;
using Events.Domain.Entities;
using Events.Services;
using Events.Utils;
using Xunit;
using static Events.Tests.Phone;

namespace Events.Tests.Schedule
{
    /// <summary>
    /// The schedule, a session's details, favourites, ratings and reminders on the app started from the
    /// bundled programme (no server). Reminders come when the host's clock reaches them.
    /// </summary>
    [Collection("Android host")]
    public class ScheduleScreensTests
    {
        private static void TapImage(string drawable)
        {
            // Concatenating with "" turns a missing drawable into an empty string, so views
            // without one are skipped instead of failing; the closing parenthesis keeps one
            // drawable name from also matching a longer name.
            Click(Shown().OfType<ImageView>().First(i => ("" + i.Drawable).Contains("@drawable/" + drawable + ")")));
        }

        /// <summary>
        /// Picks the newest dialog with the message, presses the button with that label and lets
        /// the app act on the press.
        /// </summary>
        private static void AnswerDialog(string message, string button)
        {
            var dialog = AndroidHost.Dialogs.Last(d => AndroidHost.DialogMessage(d) == message);
            AndroidHost.ClickDialog(dialog, AndroidHost.DialogButtons(dialog).First(b => b.Value == button).Key);
            AndroidHost.RunUntilIdle();
        }

        // The schedule's page on its timetable tab: the page keeps the tab of the last visit.
        private static void ShowTimetable()
        {
            Tap("Schedule");
            Click(Shown().OfType<TabView>().Single().GetChildAt(0));
        }

        // The session's screen, as its tile in the timetable opens it.
        private static void ShowSession(int id)
        {
            Tap("Schedule");
            // Runs the tile's own command, the one a tap on the tile executes.
            Mvx.Resolve<IScheduleCalculatorService>().Schedule.Events.First(e => e.Id == id).ShowSelfCommand.Execute(null);
            AndroidHost.RunUntilIdle();
            Assert.IsType<ReportView>(Page());
        }

        private static void WaitUntil(DateTime utc)
        {
            // Moves the clock a second past the moment, so timers due exactly then have fired.
            AndroidHost.AdvanceTime((long)(utc - AndroidHost.Now).TotalMilliseconds + 1000);
        }

        private static string Message(EventShortEntity s)
        {
            // The reminder's text: the title and the local start time in the conference's time
            // zone, filled into the app's message format.
            return string.Format(Strings.Notification_favorite_starting_message_format, s.Title, s.RealStartTimeUtc.ToConferenceTimeZone().ToShortTime());
        }

        [Fact]
        public void TheTimetableShowsDaysHallsAndSessionsAndATileOpensTheSession()
        {
            ToMenu();
            ShowTimetable();
            Assert.IsType<ScheduleView>(Page());
            // The hall header row lists the bundled programme's three halls in order.
            Assert.Equal(new[] { "Main Hall", "Room A", "Room B" }, Texts(Shown().First(v => v.Id == Resource.Id.locationListLayout)));
            var grid = Shown().OfType<ScheduleViewNew>().Single();
            // One header per conference day inside the grid.
            Assert.Equal(new[] { "Sunday, December 20", "Monday, December 21" }, Descendants(grid).OfType<DayHeaderView>().SelectMany(Texts));

            // Scrolls the timetable down to the first morning's keynote before looking for its
            // tile.
            Shown().First(v => v.Id == Resource.Id.ScrollView).ScrollTo(0, 1500);
            AndroidHost.RunUntilIdle();
            var keynote = Descendants(grid).OfType<ScheduleReportView>().Single(t => Texts(t).Contains("Opening keynote"));
            // The tile shows its time range, title, then each speaker followed by their company.
            Assert.Equal(new[] { "10:00 AM - 11:00 AM", "Opening keynote", "Anna Petrova", "Example Mobile", "Ivan Sidorov", "Example Cloud" }, Texts(keynote));

            Click(keynote);
            Assert.IsType<ReportView>(Page());
            // The rating button's text is the rating test's, when it has rated the keynote already.
            var rating = ((Button)Page().View.FindViewById(Resource.Id.importantRatingBtn)).Text;
            // The "Continue reading" link and the rating button are left out of the expected
            // texts; the rest run from the type label to the description.
            Assert.Equal(new[] { "Session", "Opening keynote", "10:00 AM", "11:00 AM", "Main Hall", "Anna Petrova", "Example Mobile", "Ivan Sidorov", "Example Cloud", "Where mobile events go next." },
                Texts(Page().View).Where(t => t != "Continue reading" && t != rating));
            // Its questions button opens the session's questions.
            Click(Page().View.FindViewById(Resource.Id.qaBtn));
            Assert.IsType<EventQuestionsView>(Page());
        }

        [Fact]
        public void TheStarOnATileMakesAFavouriteThatTheTabsAndTheMenuShow()
        {
            ToMenu();
            ShowTimetable();
            Shown().First(v => v.Id == Resource.Id.ScrollView).ScrollTo(0, 1500);
            AndroidHost.RunUntilIdle();
            var keynote = Shown().OfType<ScheduleReportView>().Single(t => Texts(t).Contains("Opening keynote"));
            // Taps the star's touch area, not the star image itself.
            Click(keynote.FindViewById(Resource.Id.session_favorite_button_area));
            Assert.Contains("@drawable/favorite_star)", "" + ((ImageView)keynote.FindViewById(Resource.Id.session_favorite_button)).Drawable);

            // The tabs: timetable, favourites, what's on.
            var tabs = Shown().OfType<TabView>().Single();
            Click(tabs.GetChildAt(1));
            var pager = Shown().OfType<SegmentedViewPager>().Single();
            Assert.Equal(1, pager.CurrentItem);
            // The favourites list shows the day's header row and then one row of time, title and
            // hall for the keynote.
            Assert.Equal(new[] { "Sunday, December 20", "10:00 AM | Opening keynote | Main Hall" },
                Enumerable.Range(0, ((ListView)pager.FindViewById(Resource.Id.Favorites)).ChildCount).Select(i => string.Join(" | ", Texts(((ListView)pager.FindViewById(Resource.Id.Favorites)).GetChildAt(i)))));
            Click(tabs.GetChildAt(2));
            Assert.Equal(2, pager.CurrentItem);
            Assert.NotNull(pager.FindViewById(Resource.Id.WhatsOnView_ListView1));

            Tap("What's on");
            Assert.IsType<WhatsOnListView>(Page());
            Tap("Favorites");
            Assert.IsType<FavoritesListView>(Page());
            Tap("Opening keynote");
            Assert.IsType<ReportView>(Page());
            // The action bar star, already set, takes the keynote out of the favourites so later
            // tests find none.
            TapImage("actionbar_favorite_true");
            Tap("Favorites");
            Assert.Equal(0, ((ListView)Page().View.FindViewById(Resource.Id.Favorites)).Count);
        }

        [Fact]
        public void AFavouriteRemindsInTheStatusBarOrOnTheConferenceScreenAndOpensTheSession()
        {
            ToMenu();
            // The next two sessions still to be reminded of, each alone at its time.
            var sessions = Mvx.Resolve<ISessionsAccessor>().All()
                .Where(s => s.Style == EventStyle.SessionEvent && s.RealStartTimeUtc.AddMinutes(-5) > AndroidHost.Now.AddMinutes(1))
                .GroupBy(s => s.RealStartTimeUtc).Where(g => g.Count() == 1).Select(g => g.Single())
                .OrderBy(s => s.RealStartTimeUtc).Take(2).ToList();
            // The bundled programme must still hold two such sessions at the host's clock.
            Assert.Equal(2, sessions.Count);
            foreach (var s in sessions)
            {
                ShowSession(s.Id);
                // Each session's action bar star, not yet set, makes it a favourite.
                TapImage("actionbar_favorite_false");
            }

            // The app is closed when the first reminder comes: it stands in the status bar.
            for (var i = 0; i < 10 && AndroidHost.CurrentActivity != null; i++)
                AndroidHost.Back();
            // The first session's reminder is due five minutes before it starts.
            WaitUntil(sessions[0].RealStartTimeUtc.AddMinutes(-5));
            var message = Message(sessions[0]);
            // With no activity open, the reminder is posted to the status bar, and exactly one
            // posted notification carries its text.
            var posted = AndroidHost.Notifications.Single(n => n.Value.ContentText == message);

            // Opening it starts the app, which offers the session.
            AndroidHost.OpenNotification(posted.Key);
            AndroidHost.AdvanceTime(1000);
            Assert.IsType<ConferencePresentationView>(AndroidHost.CurrentActivity);
            AnswerDialog(message, "Open");
            Assert.IsType<ReportView>(Page());
            Assert.Contains(sessions[0].Title, Texts(Page().View));

            // With the conference screen in front, the next reminder shows there.
            WaitUntil(sessions[1].RealStartTimeUtc.AddMinutes(-5));
            message = Message(sessions[1]);
            // With the app in front, no status bar notification carries the second message; it
            // comes as a dialog instead.
            Assert.DoesNotContain(AndroidHost.Notifications.Values, n => n.ContentText == message);
            AnswerDialog(message, "Cancel");
            // Removes both favourites from the shared storage.
            foreach (var s in sessions)
                Mvx.Resolve<IConferenceManager>().CurrentConference.IdStorage.RemoveIdForKey(s.Id, IdStorageKeys.FavoriteKey);
            Assert.Empty(AndroidHost.Crashes);
        }

        [Fact]
        public void ARatingIsTakenOnceTheSessionHasStartedAndStored()
        {
            ToMenu();
            // The earliest ordinary session, which is the first one the clock reaches.
            var first = Mvx.Resolve<ISessionsAccessor>().All().Where(s => s.Style == EventStyle.SessionEvent).OrderBy(s => s.RealStartTimeUtc).First();
            ShowSession(first.Id);
            // A session not started yet refuses a rating with a toast; the clock is then moved to
            // its start.
            if (first.RealStartTimeUtc > AndroidHost.Now)
            {
                Click(Page().View.FindViewById(Resource.Id.importantRatingBtn));
                Assert.Equal(Strings.Rate_after_started, AndroidHost.Toasts.Last());
                WaitUntil(first.RealStartTimeUtc);
            }

            Click(Page().View.FindViewById(Resource.Id.importantRatingBtn));
            var rate = AndroidHost.Dialogs.Last();
            // Choosing four closes the rating dialog.
            Click(rate.Window.DecorView.FindViewById(Resource.Id.rate_4));
            AndroidHost.AdvanceTime(1000);
            Assert.DoesNotContain(rate, AndroidHost.Dialogs);
            Assert.Equal(4f, Mvx.Resolve<IRatingService>().GetUserRatingAsync(first.Id).Result);
            // The button then shows the rating with one decimal.
            Assert.Equal("4.0", ((Button)Page().View.FindViewById(Resource.Id.importantRatingBtn)).Text);

            // A server that answers with an error: the rating is kept on the phone and the app goes on.
            var crashes = AndroidHost.Crashes.Count;
            // While this listener answers every request with status 500, a second rating of two is
            // given.
            using (new Listener(c => { c.Response.StatusCode = 500; c.Response.Close(); }))
            {
                Click(Page().View.FindViewById(Resource.Id.importantRatingBtn));
                Click(AndroidHost.Dialogs.Last().Window.DecorView.FindViewById(Resource.Id.rate_2));
                Settle();
            }
            // The failing server adds no crash, and the rating of two is still read back from the
            // phone.
            Assert.Equal(crashes, AndroidHost.Crashes.Count);
            Assert.Equal(2f, Mvx.Resolve<IRatingService>().GetUserRatingAsync(first.Id).Result);
        }
    }
}
