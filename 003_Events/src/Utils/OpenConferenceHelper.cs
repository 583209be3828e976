/*
 * Opens a conference either from a copy already on the device or by downloading it. The local path
 * needs two things: a stored conference entity for the id and a readable downloaded conference.
 * When both exist, it opens the conference in the conference manager, initializes it, waits for
 * the schedule to be calculated off the calling thread, and starts an update check without waiting
 * for it. When forced, or when the local path fails, a task from the load executor's factory
 * blocks on DownloadAndOpenConference.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Network.Reachability;
using Events.Conference;
using Events.Core.PCL40;
using Events.Data.DTO;
using Events.DAL;
using Events.DAL.Accessors.Interface;
using Events.IOC;
using Events.Logging;
using Events.Services;
using Events.Services.ServerConfig;
using Events.Services.Update;

namespace Events.Utils
{
    [Implementation(Scope = Scope.Prototype)]
    internal sealed partial class OpenConferenceHelper : IOpenConferenceHelper
    {
        private readonly ILogger _logger;
        private readonly IConferenceAccessor _conferenceAccessor;
        private readonly IConferenceInitializer _conferenceInitializer;
        private readonly IConferenceManager _conferenceManager;
        private readonly IScheduleCalculatorService _scheduleCalulatorService;
        private readonly IUpdateService _updateService;
        private readonly IConferenceLoader _conferenceLoader;
        private readonly IMvxReachability _reachability;
        private readonly IConferenceLoaderTaskExecutor _loadTaskExecutor;


        public OpenConferenceHelper(ILogger logger, IConferenceAccessor conferenceAccessor,
            IConferenceInitializer conferenceInitializer, IConferenceManager conferenceManager,
            IScheduleCalculatorService scheduleCalulatorService, IUpdateService updateService,
            IConferenceLoader conferenceLoader, IMvxReachability reachability, IConferenceLoaderTaskExecutor loadTaskExecutor)
        {
            _logger = logger;
            _conferenceAccessor = conferenceAccessor;
            _conferenceInitializer = conferenceInitializer;
            _conferenceManager = conferenceManager;
            _scheduleCalulatorService = scheduleCalulatorService;
            _updateService = updateService;
            _conferenceLoader = conferenceLoader;
            _reachability = reachability;
            _loadTaskExecutor = loadTaskExecutor;
        }

        /// <summary>
        /// Reads Schedule only for the work its getter does. The value is discarded, so awaiting
        /// this just waits on a thread-pool thread until that getter returns.
        /// </summary>
        private Task EnsureScheduleCalculatedAsync()
        {
            return Task.Run(() => {
                var unused = _scheduleCalulatorService.Schedule;
            });
        }

        /// <summary>
        /// IsPreview.Value throws InvalidOperationException if the bundle carries no preview flag.
        /// OpenTimeUtc records the moment the entity is built, not any time taken from the bundle.
        /// </summary>
        private ConferenceEntity CreateConferenceEntity(ConferenceStartupBundle startupBundle, ConferenceDescription description)
        {
            return new ConferenceEntity
            {
                Id = startupBundle.ConferenceId,
                ServerMode = startupBundle.ServerMode,
                IsPreview = startupBundle.IsPreview.Value,
                OpenTimeUtc = EVDateTime.UtcNow,
                IconUrl = description.Icon,
                Title = description.Title
            };
        }

        /// <summary>
        /// Returns false when no entity is stored for the id or the downloaded conference reads as
        /// null, so the caller falls back to downloading. The conference is opened before
        /// Initialize runs, and the update check starts only after the schedule is ready.
        /// </summary>
        private async Task<bool> OpenDownloadedConference(ConferenceStartupBundle startupBundle)
        {
            var conferenceId = startupBundle.ConferenceId;
            var existingEntity = _conferenceAccessor.GetById(conferenceId);
            if (existingEntity != null)
            {
                var conference = await EVResources.ReadDownloadedConferenceAsync(startupBundle).ConfigureAwait(false);
                if (conference != null)
                {
                    _logger.Debug("Conference has already downloaded");
                    _conferenceManager.OpenConference(conference);
                    await _conferenceInitializer.Initialize(conference).ConfigureAwait(false);
                    await EnsureScheduleCalculatedAsync();
                    CheckForUpdatesAsync();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns as soon as the check has started. Its result and any failure are not observed
        /// here.
        /// </summary>
        private void CheckForUpdatesAsync()
        {
            _updateService.CheckForUpdatesAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Calls onUnreachable only after two failed checks in a row. For example, a failure at 5 s
        /// clears state, and a second failure at 10 s fires the callback. It then fires on every
        /// later 5 s tick until a success resets state. The token is passed as the timer state, so
        /// the tick after cancellation stops and disposes the timer.
        /// </summary>
        private void MonitorReachability(CancellationToken cancellationToken, Action onUnreachable)
        {
            bool state = true;
            PCLTimer timer = null;
            // timer is declared before this assignment so the callback can stop and dispose its
            // own timer.
            timer = new PCLTimer((o) => {
                if ( ((CancellationToken)o).IsCancellationRequested)
                {
                    timer.Change(-1, -1);
                    timer.Dispose();
                    return;
                }
                string baseHost = ServerSettings.DefaultSettings.BaseUri.Host;
                if (!_reachability.IsHostReachable(baseHost))
                {
                    if (state)
                    {
                        state = false;
                    }
                    else
                    {
                        onUnreachable();
                    }
                }
                else
                {
                    state = true;
                }
            }, cancellationToken, TimeSpan.FromSeconds(5d), TimeSpan.FromSeconds(5d));
        }

        async Task IOpenConferenceHelper.OpenConference(ConferenceStartupBundle startupBundle, ConferenceDescription description, bool forceUpdate, CancellationToken cancellation)
        {
            // When forceUpdate is true, the || short-circuits and the local copy is never tried.
            if (forceUpdate || !await OpenDownloadedConference(startupBundle).ConfigureAwait(false))
            {
                try
                {
                    await _loadTaskExecutor.TaskFactory.StartNew(() =>
                    {
                        // Wait wraps any failure of the download in an AggregateException, which
                        // is unwrapped below.
                        DownloadAndOpenConference(startupBundle, description, cancellation).Wait();
                    }, cancellation).ConfigureAwait(false);
                }
                catch (AggregateException error)
                {
                    // GetBaseException yields the innermost exception, so callers see the
                    // download's own exception type instead of the wrapper.
                    throw error.GetBaseException();
                }
            }
        }
    }
}
