/*
 * Starts the core once per run and gives each test its own conference. Start builds a new
 * temporary root, an IoC container and the platform services the core resolves, then initializes
 * the app and the global database; a lock and a flag make later calls return at once.
 * OpenNewConference calls Start, takes a fresh id, opens the conference and creates its database.
 * Parallel test runs are off assembly-wide because all of this is shared static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cirrious.CrossCore;
using Events.AppSettings;
using Events.AppSettings.Configuration;
using Events.Conference;
using Events.PlatformBridge;
using Events.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Events.Tests.Core
{
    /// <summary>
    /// Starts the core once per test run as the platform's Setup does: the app's IoC container,
    /// the platform services the core asks for (files, databases and preferences in a temporary
    /// folder), then App.Initialize.
    /// </summary>
    internal static class TestApp
    {
        private static readonly object Gate = new object();
        private static bool _started;
        /// <summary>
        /// OpenNewConference takes the next id from here, so no two conferences in a run share a
        /// database file.
        /// </summary>
        private static int _nextConferenceId = 100;

        public static string Root { get; private set; }

        public static void Start()
        {
            lock (Gate)
            {
                if (_started)
                    return;
                // A GUID-named folder per run keeps earlier runs' files apart. Its databases
                // folder is created up front because Databases puts every database path inside it.
                Root = Path.Combine(Path.GetTempPath(), "events-tests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Path.Combine(Root, "databases"));
                // Constructing MvxIocContainer makes it the container that Mvx uses, so this must
                // come before any registration.
                new MvxIocContainer();
                Mvx.RegisterSingleton<IPlatformPathProvider>(new Paths());
                Mvx.RegisterSingleton<IDatabaseProvider>(new Databases());
                Mvx.RegisterSingleton<IPreferences>(new MemoryPreferences());
                Mvx.RegisterSingleton<ITimeZoneSerializer>(new TimeZones());
                Mvx.RegisterSingleton<ISystemApplicationSettings>(new SystemSettings());
                var prebuild = new PrebuildSettingsData { ServerConfig = new ServerConfig(), Logger = new Events.AppSettings.Logger(), ContentVersion = "1" };
                Mvx.RegisterSingleton<IAppSettings>(new Events.AppSettings.AppSettings(prebuild, new BundledSettingsData()));
                // The plugins are loaded before the database step below resolves
                // ISQLiteConnectionProvider.
                Cirrious.MvvmCross.Community.Plugins.Sqlite.PluginLoader.Instance.EnsureLoaded();
                Cirrious.MvvmCross.Plugins.Network.PluginLoader.Instance.EnsureLoaded();
                new App(typeof(TestApp).Assembly).Initialize();
                DatabaseInitializer.Instance.InitializeGlobalDB(Mvx.Resolve<ISQLiteConnectionProvider>());
                // The flag is set only after every step succeeds, so a failure part way lets the
                // next call run Start again.
                _started = true;
            }
        }

        /// <summary>
        /// A new conference, opened as the current one, with its database created.
        /// </summary>
        public static IConference OpenNewConference(string components = "")
        {
            Start();
            // The post-increment hands out 100, then 101, 102 and so on.
            var conference = Events.Conference.Conference.CreateFromXml(ConferenceXml(_nextConferenceId++, components));
            Mvx.Resolve<IConferenceManager>().OpenConference(conference);
            // A fresh identity map per conference, as the conference initializer makes.
            Mvx.RegisterSingleton<Events.DAL.IIdentityMap>(new Events.DAL.IdentityMap());
            DatabaseInitializer.Instance.InitializeConferenceDB(conference.Context, Mvx.Resolve<ISQLiteConnectionProvider>());
            return conference;
        }

        public static string ConferenceXml(int id, string components)
        {
            // For id 100 and "<Documents/>" this yields a conference titled Test. Its UIComponents
            // holds just Documents, beside empty AdvancedSettings and Services.
            return "<Conference id=\"" + id + "\"><ConferenceTitle>Test</ConferenceTitle><AdvancedSettings/>"
                + "<UIComponents>" + components + "</UIComponents><Services/></Conference>";
        }

        private sealed class Paths : IPlatformPathProvider
        {
            /// <summary>
            /// The local and bundle paths are both the temporary root, so every conference file
            /// read or written ends up under one folder.
            /// </summary>
            public string LocalPath { get { return Root; } }
            public string BundlePath { get { return Root; } }
            public string BundleFolder { get { return "bundle"; } }
            public string DownloadCachePath { get { return Path.Combine(Root, "cache"); } }
        }

        private sealed class Databases : IDatabaseProvider
        {
            public string GetDatabasePath(EVContext context)
            {
                // Each conference context gets its own database file in the databases folder,
                // named by the context id.
                return Path.Combine(Root, "databases", context.Id);
            }
        }

        private sealed class SystemSettings : ISystemApplicationSettings
        {
            public bool HttpsEnabled { get { return true; } }
        }

        private sealed class TimeZones : ITimeZoneSerializer
        {
            public TimeZoneInfo Deserialize(string data) { return TimeZoneInfo.FromSerializedString(data); }
            public string Serialize(TimeZoneInfo timeZone) { return timeZone.ToSerializedString(); }
        }

        private sealed class MemoryPreferences : AbstractPreferences
        {
            /// <summary>
            /// Keys are stored with the current context's id in front, so each conference sees only
            /// its own preferences.
            /// </summary>
            private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

            public MemoryPreferences() : base(App.Context)
            {
            }

            public override Preference GetPreference(string key)
            {
                string value;
                // A key that was never put gives a preference with a null value.
                return CreatePreference(key, _values.TryGetValue(CurrentContext.Id + key, out value) ? value : null);
            }

            protected override void PutPreference(Preference pref)
            {
                _values[CurrentContext.Id + pref.Key] = pref.Value;
            }

            public override void ClearPreferencesBySuffix(string suffix) { }

            public override void DeleteAllPreferences() { _values.Clear(); }
        }
    }
}
