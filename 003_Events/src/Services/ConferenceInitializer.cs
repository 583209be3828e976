/*
 * Prepares the app and a chosen conference for use. InitializeOnStartup sets up the global
 * database. Initialize runs on a background task and takes these steps in order: it makes sure the
 * conference's root folder exists, initializes the conference database, replaces the identity map,
 * resets the schedule calculator, starts the rating service and initializes the id storage. It
 * logs each step as it completes. An exception inside the task faults the returned Task rather
 * than throwing to the caller.
 */
using System;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.File;
using Events.Conference;
using Events.DAL;
using Events.IOC;
using Events.Logging;

namespace Events.Services
{
    [Implementation(Scope = Scope.Prototype, SupportedApplications = new []
    {
        AppSettings.ApplicationKind.Browser,
        AppSettings.ApplicationKind.Preview,
        AppSettings.ApplicationKind.MultiEvent,
    })]
    internal class ConferenceInitializer : IConferenceInitializer
    {
        private readonly ISQLiteConnectionProvider _connectionProvider;

        private readonly IMvxFileStore _fileStore;

        private readonly ILogger _logger;


        public ConferenceInitializer(ISQLiteConnectionProvider connectionProvider, IMvxFileStore fileStore, ILogger logger)
        {
            _connectionProvider = connectionProvider;
            _fileStore = fileStore;
            _logger = logger;
        }

        public void InitializeOnStartup()
        {
            // Uses the same shared DatabaseInitializer instance that InitDB later uses for the
            // conference database.
            var initializer = DatabaseInitializer.Instance;
            initializer.InitializeGlobalDB(_connectionProvider);
        }

        public Task Initialize(IConference conference)
        {
            return Task.Factory.StartNew(() =>
            {
                GC.Collect();

                _logger.Info("INIT: Initializing conference...");

                InitFS(conference.Context);
                _logger.Info("INIT: FileSystem                  [OK]");

                InitDB(conference.Context);
                _logger.Info("INIT: Database                    [OK]");

                ResetConferenceSingletons();
                _logger.Info("INIT: Caches                      [OK]");

                ResolveConferenceRegisteredServices();
                _logger.Info("INIT: Resolve services            [OK]");

                conference.IdStorage.Initialize();
                _logger.Info("INIT: IdStorage Initialized       [OK]");

                _logger.Info("INIT: Initialization completed!");

                GC.Collect();
            });
        }


        private void InitFS(ConferenceContext context)
        {
            _fileStore.EnsureFolderExists(context.Root);
        }

        private void InitDB(ConferenceContext context)
        {
            DatabaseInitializer.Instance.InitializeConferenceDB(context, _connectionProvider);
        }

        private void ResetConferenceSingletons()
        {
            // The container builds a new IdentityMap that replaces the registered singleton, so
            // later IIdentityMap resolves get this instance rather than the one from a previously
            // opened conference.
            Mvx.RegisterSingleton<IIdentityMap>(Mvx.IocConstruct<IdentityMap>());
            Mvx.Resolve<IScheduleCalculatorService>().Reset();
        }

        private void ResolveConferenceRegisteredServices()
        {
            // The task from StartAsync is not awaited, so Initialize can finish before the rating
            // service has started, and failures in starting it do not fault the returned task.
            Mvx.Resolve<IRatingService>().StartAsync();
        }
    }
}
