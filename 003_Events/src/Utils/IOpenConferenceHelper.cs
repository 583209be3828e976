/*
 * Opens a conference from its startup bundle and description, optionally forcing an update, and
 * takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

using Events.Data.DTO;
using Events.DAL;

namespace Events.Utils
{
    public interface IOpenConferenceHelper
    {
        Task OpenConference(ConferenceStartupBundle startupBundle, ConferenceDescription description, bool forceUpdate, CancellationToken cancellation);
    }
}
