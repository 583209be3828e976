/*
 * Drives the questions screen, sign-up and session ratings through the shared Android host,
 * against a local server that serves the mobile-service tables from JSON files. Seed writes a
 * table's rows and Rows reads them back, so tests control what the server returns and check what
 * the app posted. The navigation helpers open a session's questions from its details page, tap
 * views and dialog buttons, and read the list; each settles the host afterwards. A middleware
 * holds GET requests while _hold is set, so a test can act while a load is waiting. Constructor
 * and Dispose log out of the conference, and Dispose also backs out of the pages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using Events.Android;
using Events.Android.Views;
using Events.DAL;
using Events.DAL.Accessors.Interface;
using Events.Server;
using Events.Services;
using Events.Services.Login;
using Events.ViewModels;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Events.Tests.Questions
{
    /// <summary>
    /// A session's questions, the sign-up they ask for and session ratings, on the app started from the bundled
    /// conference, with the server stand-in's mobile-service tables on this machine. Each test takes its own sessions,
    /// since the app keeps the questions it has seen in its cache.
    /// </summary>
    [Collection("Android host")]
    public sealed class QuestionsTests : IDisposable
    {
        /// <summary>
        /// The id of the bundled conference; logging in and out and the seeded rows all use it.
        /// </summary>
        private const int ConferenceId = 1001;
        private readonly ServerStandIn _server;
        // While set, the server holds its answers to reads until it completes.
        private volatile TaskCompletionSource<bool> _hold;

        public QuestionsTests()
        {
            _server = new ServerStandIn((app, data) =>
            {
                // Runs before the tables, so a held read reaches them only once released. Other
                // methods pass straight through, so posting a question is never held.
                app.Use(async (context, next) =>
                {
                    // Read into a local once, so clearing the field in the middle of a request
                    // cannot matter.
                    var hold = _hold;
                    if (hold != null && context.Request.Method == "GET")
                        await hold.Task;
                    await next();
                });
                Tables.Map(app, data);
            });
            Phone.CloseDialogs();
            AndroidHost.RunUntilIdle();
            // Starting logged out is what makes asking a question open the sign-up page.
            Mvx.Resolve<ILoginService>().Logout(ConferenceId);
        }

        public void Dispose()
        {
            Phone.CloseDialogs();
            Mvx.Resolve<ILoginService>().Logout(ConferenceId);
            Leave();
            _server.Dispose();
        }

        // Waits off this thread, whose synchronization context is the main looper's, which does not run while it waits.
        private static void Wait(Func<Task> work)
        {
            // The work runs on the thread pool, so its continuations do not need the main looper.
            // Waiting on it directly here would never finish.
            Task.Run(work).Wait();
        }

        // ---- the server's tables ----

        private static object Question(string id, int eventId, int minutesAgo, string text)
        {
            // UTC ISO-8601 with milliseconds. minutesAgo sets the order: a row from 40 minutes ago
            // is older than one from 20.
            var time = DateTime.UtcNow.AddMinutes(-minutesAgo).ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
            // The property names become the JSON keys. accepted = true makes the question one the
            // app shows.
            return new { id, EventId = eventId, ConferenceId, Timestamp = time, UserId = "another-phone", UserName = "Ann Lee", Question = text, accepted = true, __createdAt = time };
        }

        private void Seed(string table, params object[] rows)
        {
            Directory.CreateDirectory(Path.Combine(_server.Data, "tables"));
            // Replaces the whole table rather than appending to it.
            File.WriteAllText(Path.Combine(_server.Data, "tables", table + ".json"), JsonSerializer.Serialize(rows));
        }

        private List<JsonObject> Rows(string table)
        {
            var path = Path.Combine(_server.Data, "tables", table + ".json");
            // A table file that does not exist yet reads as an empty list.
            return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsArray().Select(n => n.AsObject()).ToList() : new List<JsonObject>();
        }

        // ---- the screen ----

        // Back to the conference screen and out of this job's pages, as the presenter shows nothing for the type already on screen.
        private static void Leave()
        {
            // Backs out while the app is off the conference screen or on one of this job's pages,
            // and stops once Back reports it could not go back.
            while ((!(AndroidHost.CurrentActivity is ConferencePresentationView) || Phone.Page() is EventQuestionsView || Phone.Page() is SignUpView
                || Phone.Page() is ReportView) && AndroidHost.Back())
                Phone.Settle();
        }

        // A session's details, as its row in the schedule shows them, then its questions button.
        private static void OpenQuestions(int eventId)
        {
            Leave();
            var parameters = new MvxBundle(new Dictionary<string, string> { { "eventId", eventId.ToString() } });
            var request = new MvxViewModelRequest(typeof(TimeTableItemViewModel), parameters, null, new MvxRequestedBy(MvxRequestedByType.UserAction));
            // Posted to the host so ShowViewModel runs on the main thread.
            AndroidHost.Post(() => Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(request));
            Phone.Settle();
            Tap(Shown(Resource.Id.qaBtn));
        }

        private static View Shown(int id)
        {
            // IsShown skips views that have the id but are hidden.
            return Phone.Descendants(Phone.Page().View).First(v => v.Id == id && v.IsShown);
        }

        private static void Tap(View view)
        {
            // A tap on an inner view is delivered to its nearest clickable ancestor, as a finger
            // press would be.
            while (!view.Clickable)
                view = (View)view.Parent;
            Assert.True(view.Enabled, "a finger on a disabled view does nothing");
            view.PerformClick();
            Phone.Settle();
        }

        private static void Tap(string text)
        {
            // Matches the exact text of the first shown TextView.
            Tap(Phone.Descendants(Phone.Page().View).OfType<TextView>().First(t => t.IsShown && t.Text == text));
        }

        private static void Type(int id, string text)
        {
            ((EditText)Shown(id)).Text = text;
        }

        // The question texts of the list, top down.
        private static string[] Listed()
        {
            var list = (ListView)Shown(Resource.Id.questions_list);
            return Enumerable.Range(0, list.ChildCount)
                .Select(i => Phone.Descendants(list.GetChildAt(i)).OfType<TextView>().Where(t => t.IsShown).ElementAt(1).Text).ToArray();
        }

        private static string Alert()
        {
            // The last dialog is the one on top.
            var dialog = AndroidHost.Dialogs.Last();
            return AndroidHost.DialogTitle(dialog) + ": " + AndroidHost.DialogMessage(dialog);
        }

        private static void Press(string button)
        {
            var dialog = AndroidHost.Dialogs.Last();
            // Single asserts that exactly one button carries the label, and its key is what gets
            // clicked.
            AndroidHost.ClickDialog(dialog, AndroidHost.DialogButtons(dialog).Single(b => b.Value == button).Key);
            Phone.Settle();
        }

        private static void Ask(string text)
        {
            Type(Resource.Id.NewMessageEditText, text);
            Tap(Shown(Resource.Id.SendButton));
        }

        // ---- the jobs ----

        [Fact]
        public void AQuestionAskedFromASessionWaitsForSignUpByNameAndItsAskerCanDeleteIt()
        {
            Seed("EventQuestion", Question("q1", 104, 30, "Will the slides be shared?"));
            OpenQuestions(104);

            Assert.IsType<EventQuestionsView>(Phone.Page());
            Assert.Equal(new[] { "Will the slides be shared?" }, Listed());

            // Not logged in, so sending opens sign-up. Signing up by name then returns to the
            // questions and posts the question.
            Ask("Is there a recording?");
            Assert.IsType<SignUpView>(Phone.Page());
            Type(Resource.Id.searchEdit, "John Smith");
            Tap(Shown(Resource.Id.signup_registration_button));

            Assert.IsType<EventQuestionsView>(Phone.Page());
            Assert.Equal(new[] { "Will the slides be shared?", "Is there a recording?" }, Listed());
            var posted = Rows("EventQuestion").Single(r => (string)r["Question"] == "Is there a recording?");
            Assert.Equal("John Smith", (string)posted["UserName"]);
            Assert.True((bool)posted["accepted"]);
            // The question is posted under this device's id.
            Assert.Equal(Mvx.Resolve<ILoginService>().DeviceId, (string)posted["UserId"]);

            // Only the asker's own question offers deleting.
            Tap(Shown(Resource.Id.delete_button));
            Press(Strings.Confirm_deleteEventQuestionPositiveButton);
            Assert.Equal(new[] { "Will the slides be shared?" }, Listed());
            // The deletion also reaches the server's table.
            Assert.Equal(new[] { "q1" }, Rows("EventQuestion").Select(r => (string)r["id"]));
        }

        [Fact]
        public void TheSignInServicesEndUnauthenticatedAndTheAppSaysSoInItsOwnWay()
        {
            OpenQuestions(102);
            Tap(Strings.Auth_buttonLogin);
            Assert.IsType<SignUpView>(Phone.Page());
            // Facebook's button is off unless the Facebook app is on the phone.
            Assert.False(Shown(Resource.Id.facebook_login_button).Enabled);
            AndroidHost.Back();
            Environment.SetEnvironmentVariable("EVENTS_PHONE_APPS", "com.facebook.katana");
            try
            {
                // Backs out and taps again so the sign-up page is built anew while the variable is
                // set; it is cleared in finally.
                Tap(Strings.Auth_buttonLogin);
            }
            finally
            {
                Environment.SetEnvironmentVariable("EVENTS_PHONE_APPS", null);
            }

            Assert.True(Shown(Resource.Id.facebook_login_button).Enabled);
            Tap(Shown(Resource.Id.facebook_login_button));
            Assert.Equal(Strings.Error_authFailedTitle + ": " + Strings.Error_facebookAuthFailedMessage, Alert());
            // The alert has one button, pressed whatever its label is.
            Press(AndroidHost.DialogButtons(AndroidHost.Dialogs.Last()).Values.Single());

            Tap(Shown(Resource.Id.google_login_button));
            Assert.Equal(Strings.Toast_noGoglePlusAccount, AndroidHost.Toasts.Last());

            // VK's refusal has no alert of its own: the screen stays.
            Tap(Shown(Resource.Id.vk_login_button));
            Assert.IsType<SignUpView>(Phone.Page());
            Assert.Empty(AndroidHost.Dialogs);
            Assert.False(Mvx.Resolve<ILoginService>().IsLoggedIn(ConferenceId));
        }

        [Fact]
        public void ARatingReachesTheServerAndTheCalculatedRatingComesBack()
        {
            Seed("SessionRating", new { id = "r1", SessionId = 105, Rating = 5, UserId = "another-phone" });
            var ratings = Mvx.Resolve<IRatingService>();

            // Submitted off the main thread, as Wait requires.
            Wait(() => ratings.SubmitRatingAsync(105, 3));

            var mine = Rows("SessionRating").Single(r => (string)r["UserId"] == Mvx.Resolve<ILoginService>().DeviceId);
            Assert.Equal(105, (int)mine["SessionId"]);
            // The stored rating is a JSON number, so it is read back as a double.
            Assert.Equal(3, (double)mine["Rating"]);
            // The server holds 5 from another phone and 3 from this one, and the expected 4 is
            // their mean.
            Assert.Equal(4f, Task.Run(() => ratings.GetTotalRatingAsync(105)).Result);
        }

        // ---- the rules they rest on ----

        [Fact]
        public void ARatingTheServerMissedWaitsInPendingRatingAndTheRetrySendsItOnceTheServerIsBack()
        {
            // Points the app at a free port with nothing listening, so the submit fails.
            Environment.SetEnvironmentVariable("EVENTS_SERVER", "http://127.0.0.1:" + ServerStandIn.FreePort());
            Wait(() => Mvx.Resolve<IRatingService>().SubmitRatingAsync(106, 2));

            var pending = Mvx.Resolve<IPendingRatingAccessor>();
            Assert.Equal(2f, pending.GetAll().Single(p => p.SessionId == 106).Rating);
            // While it waits, the user's own rating still reads back as 2.
            Assert.Equal(2f, Task.Run(() => Mvx.Resolve<IRatingService>().GetUserRatingAsync(106)).Result);

            // The next start's retry timer fires at once, with the server back.
            Environment.SetEnvironmentVariable("EVENTS_SERVER", _server.Address);
            // A newly built RatingService starts as it would at the next start, and its retry
            // sends what is pending.
            Wait(() => Mvx.IocConstruct<RatingService>().StartAsync());
            // Polls for up to 10 s while the retry runs in the background.
            for (var waited = 0; waited < 10000 && pending.GetAll().Any(p => p.SessionId == 106); waited += 100)
                Thread.Sleep(100);

            Assert.DoesNotContain(pending.GetAll(), p => p.SessionId == 106);
            Assert.Equal(2, (double)Rows("SessionRating").Single(r => (int)r["SessionId"] == 106)["Rating"]);
        }

        [Fact]
        public void LoadingAgainUpdatesDropsAndAddsQuestionsKeepingTheirTimeOrder()
        {
            // The rows are 40, 30 and 20 minutes old, so they list oldest first: A, B, C.
            Seed("EventQuestion", Question("a", 103, 40, "A"), Question("b", 103, 30, "B"), Question("c", 103, 20, "C"));
            OpenQuestions(103);
            Assert.Equal(new[] { "A", "B", "C" }, Listed());

            // The server has edited A, lost B and taken D, asked between B and C.
            Seed("EventQuestion", Question("a", 103, 40, "A, edited"), Question("c", 103, 20, "C"), Question("d", 103, 25, "D"));
            Tap(Shown(Resource.Id.load_more_button));

            Assert.Equal(new[] { "A, edited", "D", "C" }, Listed());

            // A question asked while a load waits for the server leaves the next loads working.
            Mvx.Resolve<ILoginService>().Authorize("Load Tester", ConferenceId, LoginType.ByName);
            // From here the tap's read waits at the server until the hold is released.
            _hold = new TaskCompletionSource<bool>();
            Tap(Shown(Resource.Id.load_more_button));
            Ask("Asked meanwhile?");
            _hold.SetResult(true);
            // Cleared so later reads are not held.
            _hold = null;
            Phone.Settle();
            Seed("EventQuestion", Question("e", 103, 10, "E"));
            Tap(Shown(Resource.Id.load_more_button));
            // Seed replaced the table with E alone, so everything else, including "Asked
            // meanwhile?", is dropped from the list.
            Assert.Equal(new[] { "E" }, Listed());
        }

        // The advanced settings that the content gives the lunch session, read again from the database.
        private static void SetSessionSettings(Events.Conference.IConference conference, string json)
        {
            // Writes the column directly into the conference's database.
            using (var connection = Mvx.Resolve<ISQLiteConnectionProvider>().Create(conference.Context))
                connection.Execute("UPDATE Sessions SET AdvancedSettingEntity = ? WHERE Id = 109", json);
            // Clearing the identity map makes the app read the session again, with the new
            // setting.
            Mvx.Resolve<IIdentityMap>().Clear<Events.Domain.Entities.EventEntity>();
        }

        [Fact]
        public void TheConferencesPremoderationHoldsAQuestionBackUnlessTheSessionsOwnSettingSaysOtherwise()
        {
            Mvx.Resolve<ILoginService>().Authorize("Mod Tester", ConferenceId, LoginType.ByName);
            var conference = Mvx.Resolve<IConferenceManager>().CurrentConference;
            // This changes the open conference's settings in memory, so finally must restore them.
            var premoderation = conference.Settings.AdvancedSettings
                .Single(s => s.Name == "Questions").Settings.Single(s => s.Name == "Premoderation").Settings;
            premoderation["enabled"] = "true";
            try
            {
                OpenQuestions(107);
                Ask("Held back?");
                // The alert has the premoderation title and an empty message.
                Assert.Equal(Strings.Questions_Premoderated + ": ", Alert());
                Assert.Empty(Listed());
                // The server keeps the question with accepted unset, and the list stays empty.
                Assert.Null((bool?)Rows("EventQuestion").Single()["accepted"]);
                Press(AndroidHost.DialogButtons(AndroidHost.Dialogs.Last()).Values.Single());

                // Session 109's own setting turns premoderation off and overrides the
                // conference's.
                SetSessionSettings(conference, "[{\"feature\":\"Premoderation\",\"enabled\":false}]");
                OpenQuestions(109);
                Ask("Shown at once?");
                Assert.Equal(new[] { "Shown at once?" }, Listed());
                Assert.True((bool)Rows("EventQuestion").Single(r => (int)r["EventId"] == 109)["accepted"]);
            }
            finally
            {
                // Restores the conference's setting, and the null clears session 109's own
                // setting.
                premoderation["enabled"] = "false";
                SetSessionSettings(conference, null);
            }
        }
    }
}
