using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Cirrious.CrossCore;
using Events.Android;
using Events.Android.UniversalComponent;
using Events.Android.Views;
using Events.Conference;
using Events.DAL;
using Events.Server;
using Events.Services.Login;
using Events.Services.Update.Behavior;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Events.Tests.Web
{
    /// <summary>
    /// The bundled conference opened again with a Networking component, as its Settings.xml turns networking on; the
    /// conference before it comes back, with no user and no meetings, when the test ends.
    /// </summary>
    internal sealed class NetworkingOn : IDisposable
    {
        /// <summary>
        /// Read in the field initializer, before the constructor opens the new conference, so
        /// Dispose can put back whatever conference was current when the test began.
        /// </summary>
        private readonly IConference _previous = Mvx.Resolve<IConferenceManager>().CurrentConference;

        public NetworkingOn()
        {
            // The bundled Settings.xml from the test output's Assets folder is rebuilt with one
            // added empty Networking element under UIComponents, so the new conference differs
            // from the bundled one only by that component.
            var settings = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Assets", "Settings.xml"));
            settings.Element("UIComponents").Add(new XElement("Networking"));
            var conference = Events.Conference.Conference.CreateFromXml(settings.ToString());
            Mvx.Resolve<IConferenceManager>().OpenConference(conference);
            // Set after OpenConference so it lands in the new conference's store; the networking
            // test then expects Phone.Open(null) to land on NetworkingLoginStartView.
            conference.PreferencesStore.PutPreference("appstart#shouldStartFromLogin", true);
        }

        /// <summary>
        /// Logout and the meeting wipe run while the networking conference is still current; only
        /// then is the previous conference reopened and the app started again with no link.
        /// </summary>
        public void Dispose()
        {
            Web.LogOut();
            Mvx.Resolve<IConferenceManager>().OpenConference(_previous);
            Phone.Open(null);
        }
    }

    internal static class Web
    {
        /// <summary>The server stand-in's content host and networking API.</summary>
        public static ServerStandIn Server()
        {
            return new ServerStandIn((app, data) =>
            {
                var content = new ContentStore(ServerStandIn.Content);
                content.Map(app);
                Networking.Map(app, content, data);
            });
        }

        /// <summary>A finger on the menu's row of that name; returns the page it opens.</summary>
        public static UniversalWebView Menu(string name)
        {
            Phone.Menu(name);
            return (UniversalWebView)Phone.Page();
        }

        public static WebView Page(Activity activity)
        {
            // Single throws when the activity holds no WebView or more than one, so every caller
            // assumes exactly one web page per screen.
            return Phone.Descendants(activity.Window.DecorView).OfType<WebView>().Single();
        }

        public static JavascriptSDKNativeWrapper Bridge(WebView page)
        {
            // Looked up by the name under which the page's scripts reach the app; the cast assumes
            // that object is the JavascriptSDKNativeWrapper.
            return (JavascriptSDKNativeWrapper)page.JavascriptInterfaces["BravodorSDKImpl"];
        }

        public static void LogOut()
        {
            // The login state is polled until it clears rather than assumed to change at once;
            // meetings are cleared afterwards so the next test starts with none.
            Mvx.Resolve<ILoginService>().Logout(1001);
            Phone.Until(() => !Mvx.Resolve<ILoginService>().IsLoggedIn(1001));
            Mvx.Resolve<IMeetingAccessor>().Clear();
        }
    }

    /// <summary>
    /// The web component and its JavaScript bridge, networking login and meetings, deep links and the profile photo, on
    /// the app started on the Android host.
    /// </summary>
    [Collection("Android host")]
    public class WebScreensTests
    {
        [Fact]
        public void TheMenusWebPageShowsTheErrorOfflineAndOnRetryLoadsWithTheAppsSdk()
        {
            using (Web.Server())
            {
                // Offline only while the menu page opens; the finally turns the host back online
                // even if Menu throws, so later tests in the collection are not left offline.
                AndroidHost.SetOnline(false);
                UniversalWebView page;
                try
                {
                    page = Web.Menu("Live");
                }
                finally
                {
                    AndroidHost.SetOnline(true);
                }
                var web = Web.Page(AndroidHost.CurrentActivity);
                // The WebView already holds the page's URL though loading failed: the error
                // placeholder shows, the WebView is hidden and a no-connection dialog is up.
                var error = page.View.FindViewById(Resource.Id.error_placeholder);
                Assert.Equal("https://storage.conferences.example/event-1001/pages/live.html", web.Url);
                Assert.Equal(ViewStates.Visible, error.Visibility);
                Assert.False(web.IsShown);
                var dialog = AndroidHost.Dialogs.Last();
                Assert.Equal(Strings.Error_noConnectionMessage, AndroidHost.DialogMessage(dialog));

                // The Retry button is found by its label among the dialog's buttons; with the host
                // online again the page loads, and Distinct allows the SDK script to be requested
                // more than once.
                AndroidHost.ClickDialog(dialog, AndroidHost.DialogButtons(dialog).Single(b => b.Value == Strings.Alert_retry).Key);
                AndroidHost.RunUntilIdle();
                Assert.Equal(ViewStates.Gone, error.Visibility);
                Assert.True(web.IsShown);
                Assert.Equal(new[] { "bravodor://universal_component/bravodor-sdk.js" }, web.ServedResources.Distinct());
            }
        }

        [Fact]
        public void LinksOfThePageAndItsScriptsFollowTheNavigationSetting()
        {
            var activity = AndroidHost.CurrentActivity;
            var web = new WebView(activity);
            // With true, a PDF link is handled here by loading it through the embedded Google
            // viewer inside the same WebView, while an HTML link returns false and is left for the
            // WebView to load itself.
            var client = BaseUniversalWebViewClient.CreateNew(activity, true);
            web.SetWebViewClient(client);
            Assert.True(client.ShouldOverrideUrlLoading(web, "https://docs.example/program.pdf"));
            Assert.Equal("https://docs.google.com/gview?embedded=true&url=https://docs.example/program.pdf", web.Url);
            Assert.False(client.ShouldOverrideUrlLoading(web, "https://docs.example/program.html"));

            web.LoadUrl("bravodor://universal_component/bravodor-sdk.js");
            AndroidHost.RunUntilIdle();
            // A resource the app does not have is not recorded, so only the SDK script appears
            // below.
            web.LoadUrl("bravodor://universal_component/missing.js");
            AndroidHost.RunUntilIdle();
            Assert.Equal(new[] { "bravodor://universal_component/bravodor-sdk.js" }, web.ServedResources);

            var intents = AndroidHost.ExternalIntents.Count;
            // With false, the same PDF link leaves the app as one ACTION_VIEW intent carrying the
            // link unchanged.
            Assert.True(BaseUniversalWebViewClient.CreateNew(activity, false).ShouldOverrideUrlLoading(web, "https://docs.example/program.pdf"));
            var opened = AndroidHost.ExternalIntents.Skip(intents).Single();
            Assert.Equal(Intent.ActionView, opened.Action);
            Assert.Equal("https://docs.example/program.pdf", opened.DataString);
        }

        [Fact]
        public void APageSetsTheTitleAndButtonsKeepsPreferencesAndShowsToastsThroughTheBridge()
        {
            var page = Web.Menu("Live");
            var bridge = Web.Bridge(Web.Page(AndroidHost.CurrentActivity));
            var header = page.View.FindViewById(Resource.Id.header);
            bridge.SetTitle("Live now");
            bridge.SetLeftButtonText("Done");
            // Running the host until idle lets pending work finish before the header's visible
            // TextViews are collected.
            AndroidHost.RunUntilIdle();
            var texts = Phone.Descendants(header).OfType<TextView>().Where(t => t.IsShown).Select(t => t.Text).ToList();
            Assert.Contains("Live now", texts);
            Assert.Contains("Done", texts);

            var scripts = new List<string>();
            // Only WebView-tagged log lines are kept, and the handler is removed right after the
            // click so later logging is not collected.
            Action<AndroidHost.LogEntry> log = e => { if (e.Tag == "WebView") scripts.Add(e.Message); };
            AndroidHost.Logged += log;
            View done = Phone.Descendants(header).OfType<TextView>().Single(t => t.Text == "Done");
            // Climbs from the label to its first clickable ancestor, since the text view itself
            // may not take clicks.
            while (!done.Clickable)
                done = (View)done.Parent;
            done.PerformClick();
            AndroidHost.Logged -= log;
            Assert.Contains("script: BravodorCallbacks.OnLeftButtonClicked()", scripts);

            Assert.Null(bridge.GetPreference("web#unset"));
            bridge.SavePreference("web#color", "blue");
            Assert.Equal("blue", bridge.GetPreference("web#color"));
            bridge.ShowToast("Hello");
            Assert.Equal("Hello", AndroidHost.Toasts.Last());

            // The time is in seconds since the epoch: the reminder comes ten minutes on, not at once.
            bridge.PostNotificationAtTime("Web", "From the page", 0, new DateTimeOffset(AndroidHost.Now.AddMinutes(10)).ToUnixTimeSeconds());
            // Worked numbers: the reminder is due at now plus 10 minutes; after 1 minute no dialog
            // shows, after 11 minutes in total exactly one does.
            AndroidHost.AdvanceTime(60 * 1000);
            Assert.DoesNotContain(AndroidHost.Dialogs, d => AndroidHost.DialogMessage(d) == "From the page");
            AndroidHost.AdvanceTime(10 * 60 * 1000);
            var reminder = AndroidHost.Dialogs.Single(d => AndroidHost.DialogMessage(d) == "From the page");
            // OK closes the reminder so it does not linger among the host's dialogs for later
            // tests.
            AndroidHost.ClickDialog(reminder, AndroidHost.DialogButtons(reminder).Single(b => b.Value == Strings.Common_OK).Key);
        }

        [Fact]
        public void WithNetworkingTheStartLeadsToTheLoginPageWhereAPinLoginLoadsTheMeetings()
        {
            using (var networking = new NetworkingOn())
            using (Web.Server())
            {
                Phone.Open(null);
                Assert.IsType<NetworkingLoginStartView>(AndroidHost.CurrentActivity).FindViewById(Resource.Id.login_button).PerformClick();
                AndroidHost.RunUntilIdle();
                var web = Web.Page(Assert.IsType<NetworkingLoginView>(AndroidHost.CurrentActivity));
                Assert.Equal("https://networking.conferences.example/event/1001/login", web.Url);

                Web.Bridge(web).AuthorizeWithPin("Ann Lee", "123451", "1001");
                var user = Mvx.Resolve<ILoginService>().UserInfo(1001);
                Assert.Equal(new object[] { "Ann Lee", "123451", UserPermissions.Full }, new object[] { user.Name, user.Pincode, user.Permissions });
                var conference = Mvx.Resolve<IConferenceManager>().CurrentConference;
                var update = Task.Run(() => Mvx.Resolve<IUpdateStrategyFactory>().GetMeetingsUpdate(conference.Context).UpdateAsync(CancellationToken.None));
                Assert.True(Phone.Until(() => update.IsCompleted));
                Assert.Equal(new[] { 601, 602 }, Mvx.Resolve<IMeetingAccessor>().All().Select(m => m.Id).OrderBy(id => id));
                // The page reads them as JSON text.
                var meetings = JArray.Parse(Assert.IsType<string>((object)Web.Bridge(web).GetAllMeetings()));
                Assert.Equal(new[] { 601, 602 }, meetings.Select(m => (int)m["id"]).OrderBy(id => id));

                Web.Bridge(web).ToMainScreen();
                Assert.True(Phone.Until(() => AndroidHost.CurrentActivity is ConferencePresentationView));
            }
        }

        [Fact]
        public void AMeetingLinkOpensItsStatusWithNetworkingOnlyAndAStartupLinkTheModalLogin()
        {
            const string meeting = "https://networking.example/7/1001/redirect/meetings/601/123451";
            // Without networking the meeting link only opens the conference screen.
            Phone.Open(meeting);
            Assert.IsType<ConferencePresentationView>(AndroidHost.CurrentActivity);

            using (new NetworkingOn())
            {
                // With networking the same link becomes the meeting page URL, with the pin moved
                // into the query string; the startup link instead opens the login page in a modal
                // view.
                Phone.Open(meeting);
                Assert.Equal("https://networking.conferences.example/event/1001/meetings/601?pin=123451",
                    Web.Page(Assert.IsType<NetworkingLoginView>(AndroidHost.CurrentActivity)).Url);

                Phone.Open("bravodor1://bravodor.com/startup/1001/networking?pin=123451");
                Assert.Equal("https://networking.conferences.example/event/1001/login?pin=123451",
                    Web.Page(Assert.IsType<StartedByLinkModalView>(AndroidHost.CurrentActivity)).Url);
            }
        }

        [Fact]
        public void AProfilePhotoFromTheGalleryIsUploadedWithThePinAndTheServersAnswerGoesToThePage()
        {
            Web.Menu("Live");
            var bridge = Web.Bridge(Web.Page(AndroidHost.CurrentActivity));
            using (var server = Web.Server())
            {
                // UploadProfilePhoto blocks until a photo is picked, so it runs on a task while
                // the test answers the chooser dialog by the index of its choose-image item.
                var upload = Task.Run<object>(() => bridge.UploadProfilePhoto(1001, "123451"));
                Assert.True(Phone.Until(() => AndroidHost.Dialogs.Any(d => AndroidHost.DialogTitle(d) == "Choose profile photo")));
                var dialog = AndroidHost.Dialogs.Last();
                AndroidHost.ClickDialog(dialog, AndroidHost.DialogItems(dialog).IndexOf(Strings.Android_selectPhoto_chooseImage));
                Assert.True(Phone.Until(() => upload.IsCompleted));

                var image = JObject.Parse(Assert.IsType<string>(upload.Result))["image"];
                Assert.StartsWith("https://conferences.example/networking/api/profileImage/1001/", (string)image["url"]);
                var picked = AndroidHost.ExternalIntents.Last();
                Assert.Equal(Intent.ActionGetContent, picked.Action);
                Assert.Equal(File.ReadAllBytes(Path.Combine(AndroidHost.DataDirectory, "gallery", "picture.png")),
                    File.ReadAllBytes(Path.Combine(server.Data, "profileImages", "1001", (string)image["id"])));
            }
        }

        [Fact]
        public void ALoginByPinFromAPageStoresTheUserUnlessOneWithFullRightsIsThere()
        {
            Web.Menu("Live");
            var bridge = Web.Bridge(Web.Page(AndroidHost.CurrentActivity));
            var login = Mvx.Resolve<ILoginService>();
            var conference = Mvx.Resolve<IConferenceManager>().CurrentConference;
            try
            {
                // With an event id other than "1001", no user is stored for event 1001.
                bridge.AuthorizeWithPin("Ann Lee", "123451", "DevConf");
                Assert.False(login.IsLoggedIn(1001));

                // A login without a pin gives only Initial rights; the preference is set first so
                // the pin login below can be seen clearing it while raising the rights to Full.
                bridge.Authorize("Ann", "1001");
                Assert.Equal(UserPermissions.Initial, login.UserInfo(1001).Permissions);
                conference.PreferencesStore.PutPreference("appstart#shouldStartFromLogin", true);
                bridge.AuthorizeWithPin("Ann Lee", "123451", "1001");
                Assert.Equal("123451", login.UserInfo(1001).Pincode);
                Assert.Equal(UserPermissions.Full, login.UserInfo(1001).Permissions);
                Assert.False((bool)conference.PreferencesStore.GetPreference("appstart#shouldStartFromLogin", true));

                // Once a user with Full rights is stored, a later pin login leaves that user in
                // place.
                bridge.AuthorizeWithPin("Bob", "999999", "1001");
                Assert.Equal("Ann Lee", login.UserInfo(1001).Name);
            }
            finally
            {
                // Logging out in finally keeps the stored user from reaching later tests even when
                // an assertion fails.
                Web.LogOut();
            }
        }
    }
}
