/*
 * Prepares a branded build at startup, where a single conference ships inside the application
 * bundle. InitializeOnStartup runs its steps in a fixed order. It creates the global tables,
 * builds the conference from the bundled Settings.xml and its conference.xml settings, and opens
 * it through the conference manager. It then copies the conference database from the bundle when
 * the file is missing or older than the build, and creates the conference tables. Last, it starts
 * the rating service and the conference's id storage. A version number kept in preferences decides
 * whether the bundled database replaces the existing file.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;

using Events.AppSettings;
using Events.AppSettings.Configuration;
using Events.Conference;
using Events.DAL;
using Events.EVResource;
using Events.IOC;
using Events.Logging;
using Events.PlatformBridge;
using Events.Services;

namespace Events.Services
{
    [Implementation(Scope = Scope.Prototype, SupportedApplications = new[] { ApplicationKind.Branded })]
    public class BrandedConferenceInitializer : IConferenceInitializer
    {
        protected const string KeyDatabaseVersion = "BrandedConferenceInitializer#dbVersion";

        protected readonly IConferenceManager _conferenceManager;
        protected readonly ISQLiteConnectionProvider _connectionProvider;
        protected readonly IMvxFileStore _fileStore;
        protected readonly ILogger _logger;
        protected readonly IBuildInfoProvider _buildInfoProvider;
        protected readonly IDatabaseProvider _databaseProvider;
        protected readonly IPreferences _preferences;

        public BrandedConferenceInitializer(IConferenceManager conferenceManager, IBuildInfoProvider buildInfoProvider, ISQLiteConnectionProvider connectionProvider, 
            IMvxFileStore fileStore, ILogger logger, IDatabaseProvider databaseProvider, IPreferences preferences)
        {
            _conferenceManager = conferenceManager;
            _connectionProvider = connectionProvider;
            _fileStore = fileStore;
            _logger = logger;
            _databaseProvider = databaseProvider;
            _buildInfoProvider = buildInfoProvider;
            _preferences = preferences;
        }

        // Each step relies on the one before it: InitDB and the later calls read
        // CurrentConference, which exists only after SetupConference has opened it.
        public void InitializeOnStartup()
        {
            _logger.Info("Initialize global database...");
            DatabaseInitializer.Instance.InitializeGlobalDB(_connectionProvider);

            _logger.Info("Initializing conference...");
            SetupConference();

            InitDB();

            ResolveConferenceRegisteredServices();

            _conferenceManager.CurrentConference.IdStorage.Initialize();

            _logger.Info("Initialization completed!");
        }

        public Task Initialize(IConference conference)
        {
            // There is no per-conference work here, so the returned task finishes without doing
            // anything.
            return Task.Run(() => { });
        }

        // Runs after the conference is opened. Subclasses can override it to copy extra files; the
        // base version does nothing.
        protected virtual void CopyResources() { }

        void SetupConference()
        {
            var conferenceResource = EVBundle.Instance.GetBundleResource("Settings.xml");

            if (conferenceResource.Exists == false)
            {
                _logger.Error("Could not read conference data");
            }

            var conference = Conference.Conference.CreateFromXml(conferenceResource);

            var settingsResource = EVResources.EmptyResource;

            using (var stream = conferenceResource.Open())
            {
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        // The settings file is looked up among the resources of the new
                        // conference's context, which is known only after CreateFromXml has read
                        // Settings.xml.
                        settingsResource = EVResources.GetResource(conference.Context).GetResource("conference.xml");
                    }
                }
            }


            if (settingsResource.Exists == true)
            {
                using (Stream stream = settingsResource.Open())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        // When conference.xml does not exist, LoadSettings is skipped and the
                        // conference is opened as read from Settings.xml.
                        conference.LoadSettings(reader.ReadToEnd());
                    }
                }
            }

            _conferenceManager.OpenConference(conference);

            CopyResources();
        }

        void InitDB()
        {
            var currentConference = _conferenceManager.CurrentConference;
            var path = _databaseProvider.GetDatabasePath(currentConference.Context);

            // The file is replaced when it is absent or when the saved version is lower than the
            // build version; no saved value counts as 0. For example, saved 41 with build 42
            // copies the file again, while saved 42 with build 42 keeps it, so data written to it
            // stays until a newer build.
            var savedVersion = (int)_preferences.GetPreference(KeyDatabaseVersion, 0);
            var newVersion = _buildInfoProvider.BuildVersion;

            if (_fileStore.Exists(path) == false || savedVersion < newVersion)
            {
                if (_fileStore.Exists(path) == true)
                {
                    _fileStore.DeleteFile(path);
                }

                //Copy this file to application private files
                var dbr = EVBundle.Instance.GetBundleResource("default.db");
                // Looks for default.db at the bundle root first, then under ConferenceData.
                dbr = dbr.Exists ? dbr : EVBundle.Instance.GetBundleResource("ConferenceData/default.db");
                byte[] data;

                using (var stream = dbr.Open())
                {
                    data = stream.ReadFully();
                }

                // The conference folder may not exist on the first run, so it is created before
                // the write.
                _fileStore.EnsureFolderExists(currentConference.Context.Root);
                _fileStore.WriteFile(path, data);
                // The version is saved only after the write, so a failed copy is tried again on
                // the next start.
                _preferences.PutPreference(KeyDatabaseVersion, newVersion);

                _logger.Debug("Database extracted from bundle");
            }

            // Runs on every start, including when the file was kept, creating a table for each
            // type marked with ConferenceTableAttribute.
            DatabaseInitializer.Instance.InitializeConferenceDB(_conferenceManager.CurrentConference.Context, _connectionProvider);
            _logger.Info("Database initialized");
        }

        private void ResolveConferenceRegisteredServices()
        {
            var ratingService = Mvx.Resolve<IRatingService>();
            // StartAsync is not awaited, so startup carries on while the rating service starts.
            ratingService.StartAsync();
        }
    }
}
