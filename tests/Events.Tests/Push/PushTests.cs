/*
 * Drives the app's push handling inside the shared Android host by sending it the broadcasts a
 * phone would get, then checks the dialogs, the activity on top, the stored preferences and the
 * files a local server writes. Each test starts and ends on the menu with no dialogs. Disposal
 * also shuts the server down. The server maps a notification hub and the tables into one data
 * directory. Kept and Registrations read the hub's XML file from there, so tests can assert on
 * exactly what the hub stored. Ratings are checked in the tables' JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Webkit;
using Cirrious.CrossCore;
using Events.Android.Services;
using Events.Android.Services.PushNotifications;
using Events.Android.Views;
using Events.DAL.Accessors.Interface;
using Events.Domain.Entities;
using Events.PlatformBridge;
using Events.Server;
using Events.Services;
using Events.Services.Login;
using PushSharp.Client;
using Xunit;

namespace Events.Tests.Push
{
    /// <summary>
    /// Push registration and messages, and the system broadcasts the app listens for, on the app started from the
    /// bundled conference, with the server stand-in's notification hub and tables on this machine.
    /// </summary>
    [Collection("Android host")]
    public sealed class PushTests : IDisposable
    {
        /// <summary>
        /// Used both as the hub name the settings report and as the hub's file name, so the two
        /// stay in step: "events" is read from hubs/events.xml.
        /// </summary>
        private const string Hub = "events";
        /// <summary>
        /// The stored registrations sit in this XML namespace, so every Element and Descendants
        /// lookup must qualify its names with it or it finds nothing.
        /// </summary>
        private static readonly XNamespace Bus = "http://schemas.microsoft.com/netservices/2010/10/servicebus/connect";
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own server and data directory,
        /// shared by the hub and the tables.
        /// </summary>
        private readonly ServerStandIn _server = new ServerStandIn((app, data) =>
        {
            NotificationHub.Map(app, data);
            Tables.Map(app, data);
        });

        public PushTests()
        {
            // A dialog left from an earlier test would break the Dialogs.Single() checks, and the
            // menu gives every test the same starting activity.
            Phone.CloseDialogs();
            Phone.ToMenu();
        }

        public void Dispose()
        {
            Phone.CloseDialogs();
            Phone.ToMenu();
            _server.Dispose();
        }

        /// <summary>A push as Google's service delivers it: the c2dm RECEIVE broadcast with the message's extras.</summary>
        private static void Push(params string[] extras)
        {
            var intent = new Intent("com.google.android.c2dm.intent.RECEIVE");
            // Extras come as flat key and value pairs, read at i and i + 1 and stepping by two:
            // ("alert", "A", "url", "U") puts alert=A and url=U.
            for (var i = 0; i < extras.Length; i += 2)
                intent.PutExtra(extras[i], extras[i + 1]);
            AndroidHost.SendSystemBroadcast(intent);
            // Lets the app's receiver, and any dialog or activity it opens, finish before the test
            // asserts.
            Phone.Settle();
        }

        /// <summary>Waits for the app's work as the phone's main thread does: running what it posts meanwhile.</summary>
        private static void Await(Task task)
        {
            // Pumps the host's queue instead of blocking, because work the task posts to the main
            // thread would otherwise never run and the task would never complete.
            while (!task.IsCompleted)
                AndroidHost.RunUntilIdle(20, 200);
            // GetResult rethrows the task's own exception, so a failed task fails the test.
            task.GetAwaiter().GetResult();
        }

        /// <summary>The hub's settings, as the decrypted app settings would give them, pointing at the server stand-in.</summary>
        private sealed class HubSettings : INotificationSettingsManager
        {
            public readonly List<string> Custom = new List<string>();
            /// <summary>
            /// Setting this to null makes both ConnectionString and NotificationHub empty strings,
            /// which is how a test models settings with no hub configured.
            /// </summary>
            public string Endpoint = "sb://events-test.servicebus.windows.net/";
            public readonly List<string> Bundled = new List<string>();
            public IEnumerable<string> BundledNotificationTags { get { return Bundled; } }
            public IEnumerable<string> CustomNotificationTags { get { return Custom; } }
            public string ConnectionString { get { return Endpoint == null ? "" : "Endpoint=" + Endpoint + ";SharedAccessKeyName=DefaultFullSharedAccessSignature;SharedAccessKey=c2VjcmV0"; } }
            public string NotificationHub { get { return Endpoint == null ? "" : Hub; } }
            /// <summary>
            /// Adding and removing touch only Custom; the bundled tags cannot be changed through
            /// this interface.
            /// </summary>
            public void AddNotificationTag(string tag) { Custom.Add(tag); }
            public void RemoveNotificationTag(string tag) { Custom.Remove(tag); }
        }

        /// <summary>The registrations the hub keeps.</summary>
        private List<XElement> Kept()
        {
            var path = Path.Combine(_server.Data, "hubs", Hub + ".xml");
            // A missing file means the hub never stored anything, so the result is an empty list
            // rather than an exception; only template registrations are counted.
            return File.Exists(path) ? XElement.Load(path).Descendants(Bus + "GcmTemplateRegistrationDescription").ToList() : new List<XElement>();
        }

        /// <summary>The registrations the hub keeps, as token and tags.</summary>
        private List<string> Registrations()
        {
            // Flattens each registration to "token tags", with the tags as the hub stores them,
            // for example "device-b android-user-1,android-user-2".
            return Kept().Select(d => d.Element(Bus + "GcmRegistrationId").Value + " " + d.Element(Bus + "Tags").Value).ToList();
        }

        // ---- the jobs ----

        [Fact]
        public void APushMessageShowsItsAlertAndText()
        {
            Push("alert", "Room change", "inAppMessage", "The keynote moves to Room A");

            // Single also asserts that exactly one dialog opened.
            var dialog = AndroidHost.Dialogs.Single();
            Assert.Equal("Room change", AndroidHost.DialogTitle(dialog));
            Assert.Equal("The keynote moves to Room A", AndroidHost.DialogMessage(dialog));
        }

        [Fact]
        public void WithAPushServiceTheRegistrationIdReachesThePushServiceThatThenTakesTheUsersTags()
        {
            var context = Application.Context;
            // These are the app's own settings, so the finally block must remove the tag to keep
            // it out of later tests.
            var settings = Mvx.Resolve<INotificationSettingsManager>();
            // The phone started without a push service: nothing was registered.
            Assert.False(PushClient.IsRegistered(context));
            // Set only for this block and cleared in finally, so later tests run with no push
            // service, as the phone started.
            Environment.SetEnvironmentVariable("EVENTS_PUSH_DEVICE", "1");
            try
            {
                PushNotificationHelper.RegisterForRemoteNotifications(context);
                Phone.Settle();

                Assert.True(PushClient.IsRegistered(context));
                Await(Mvx.Resolve<IPushNotificationService>().AddTag("user-123451"));
                // The tag passed as "user-123451" is saved with the "android-" prefix.
                Assert.Contains("android-user-123451", settings.CustomNotificationTags);
            }
            finally
            {
                PushClient.UnRegister(context);
                Phone.Settle();
                settings.RemoveNotificationTag("android-user-123451");
                Environment.SetEnvironmentVariable("EVENTS_PUSH_DEVICE", null);
            }
        }

        [Fact]
        public void NetworkComingBackSendsTheRatingsThatWaitedForIt()
        {
            var pending = Mvx.Resolve<IPendingRatingAccessor>();
            pending.Add(new PendingRating { UserId = Mvx.Resolve<ILoginService>().DeviceId, SessionId = 107, Rating = 4 });
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // Going offline and then online gives the app the connectivity change it reacts to.
            AndroidHost.SetOnline(false);
            AndroidHost.SetOnline(true);
            // The send runs in the background, so the test polls for up to 5000 ms in 100 ms
            // steps.
            for (var waited = 0; waited < 5000 && pending.GetAll().Any(p => p.SessionId == 107); waited += 100)
                Thread.Sleep(100);

            Assert.DoesNotContain(pending.GetAll(), p => p.SessionId == 107);
            // Matches on the raw file text, so the check depends on the server writing a space
            // after the colon.
            Assert.Contains("\"SessionId\": 107", File.ReadAllText(Path.Combine(_server.Data, "tables", "SessionRating.json")));
        }

        [Fact]
        public void SettingTheClockMarksTheNewsForReload()
        {
            var preferences = Mvx.Resolve<IPreferences>();
            // Starting from false means a true afterwards can only come from the clock broadcast.
            preferences.PutPreference("TweetListNeedUpdate", false);

            AndroidHost.SendSystemBroadcast(new Intent(Intent.ActionTimeSet));

            Assert.True((bool)preferences.GetPreference("TweetListNeedUpdate", false));
        }

        // ---- the rules they rest on ----

        [Fact]
        public void AUrlMakesAWebNotificationAndTheSystemsResetMessageShowsNothing()
        {
            // A reset command from the registration service must open no dialog and leave the
            // conference screen on top.
            Push("CMD", "RST_FULL", "from", "google.com/iid", "alert", "Reset");
            Assert.Empty(AndroidHost.Dialogs);
            Assert.IsType<ConferencePresentationView>(AndroidHost.CurrentActivity);

            // The url wins: the text is dropped and the page opens.
            Push("alert", "Live", "inAppMessage", "dropped", "url", "https://storage.conferences.example/event-1001/pages/live.html");

            // When a url is present it opens a ModalView holding a WebView; the inAppMessage text
            // is dropped and no dialog opens.
            var modal = Assert.IsType<ModalView>(AndroidHost.CurrentActivity);
            Assert.Equal("https://storage.conferences.example/event-1001/pages/live.html", Phone.Descendants(modal.Window.DecorView).OfType<WebView>().Single().Url);
            Assert.Empty(AndroidHost.Dialogs);
        }

        [Fact]
        public void TheHubKeepsOneTemplateRegistrationOfTheDeviceWithTheUsersTagsPrefixedOnce()
        {
            // Uses its own settings object, so these tags and this hub stay apart from the app's
            // own.
            var settings = new HubSettings();
            var push = new PushNotificationService(settings);
            // Without a token nothing is kept or sent.
            Await(push.AddTag("user-1"));
            Assert.Empty(settings.Custom);

            push.SetToken("device-b");
            // Adding user-1 twice keeps it once, and the prefix is added only once.
            Await(push.AddTag("user-1"));
            Await(push.AddTag("user-1"));
            Await(push.AddTag("user-2"));
            Assert.Equal(new[] { "device-b android-user-1,android-user-2" }, Registrations());
            var kept = Kept().Single();
            // The stored template must carry the app's template name, and a body that forwards
            // inAppMessage and url.
            Assert.Equal(Constants.SmsTemplateName, kept.Element(Bus + "TemplateName").Value);
            Assert.Contains("\"inAppMessage\":\"$(inAppMessage)\",\"url\":\"$(url)\",\"events_push\":\"true\"", kept.Element(Bus + "BodyTemplate").Value);
            Await(push.RemoveTag("user-1"));
            Assert.Equal(new[] { "device-b android-user-2" }, Registrations());
            // Removing a tag updates both the hub and the saved custom tags.
            Assert.Equal(new[] { "android-user-2" }, settings.Custom);
            // Removing the last tag drops the device's registration.
            Await(push.RemoveTag("user-2"));
            Assert.Empty(Registrations());

            // With the app's empty settings there is no hub to register with: the failure is logged, not thrown.
            var unset = new PushNotificationService(new HubSettings { Endpoint = null });
            unset.SetToken("device-c");
            // With empty settings, Await still returns normally, so the service must catch the
            // failure itself.
            Await(unset.RegisterTags(new List<string> { "android-user-3" }));
            Assert.Empty(Registrations());

            // The bundled tags and the custom ones kept from an earlier run stay in the registration, each once.
            var earlier = new HubSettings();
            earlier.Bundled.Add("conference-1001");
            earlier.Custom.Add("android-user-0");
            push = new PushNotificationService(earlier);
            push.SetToken("device-d");
            Await(push.AddTag("user-0"));
            Await(push.AddTag("user-1"));
            // Bundled tags come first, then the custom tags. The earlier android-user-0 is not
            // duplicated when user-0 is added again.
            Assert.Equal(new[] { "device-d conference-1001,android-user-0,android-user-1" }, Registrations());
            Await(push.RemoveTag("user-0"));
            Assert.Equal(new[] { "device-d conference-1001,android-user-1" }, Registrations());
            Await(push.RemoveTag("user-1"));
            // Bundled tags remain after every custom tag is removed, so the registration stays,
            // unlike the case above.
            Assert.Equal(new[] { "device-d conference-1001" }, Registrations());
        }
    }
}
