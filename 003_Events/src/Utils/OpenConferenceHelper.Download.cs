using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Events.Data.DTO;
using Events.DAL;

namespace Events.Utils
{
    internal sealed partial class OpenConferenceHelper
    {
        /// <summary>
        /// Stores the conference, prepares its folder and database, opens it and loads its data
        /// from the server. The load is cancelled once the server stays unreachable, which the
        /// caller sees as a WebException.
        /// </summary>
        private async Task DownloadAndOpenConference(ConferenceStartupBundle startupBundle, ConferenceDescription description, CancellationToken cancellation)
        {
            using (var monitor = CancellationTokenSource.CreateLinkedTokenSource(cancellation))
            {
                MonitorReachability(monitor.Token, monitor.Cancel);
                try
                {
                    _conferenceAccessor.AddOrReplaceConference(CreateConferenceEntity(startupBundle, description));
                    var conference = Conference.Conference.GetById(startupBundle.ConferenceId);
                    _conferenceManager.OpenConference(conference);
                    await _conferenceInitializer.Initialize(conference).ConfigureAwait(false);
                    await _conferenceLoader.LoadAsync(conference, monitor.Token).ConfigureAwait(false);
                    monitor.Token.ThrowIfCancellationRequested();
                    await EnsureScheduleCalculatedAsync().ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (!cancellation.IsCancellationRequested)
                {
                    throw new WebException("The conference server is unreachable");
                }
                finally
                {
                    // Stops the reachability timer.
                    monitor.Cancel();
                }
            }
        }
    }
}
