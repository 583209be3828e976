/*
 * Loads a conference asynchronously; the token defaults to one that is never cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using Events.Conference;

namespace Events.Services
{
    internal interface IConferenceLoader
    {
        Task LoadAsync(IConference conference, CancellationToken cancellationToken = new CancellationToken());
    }
}
