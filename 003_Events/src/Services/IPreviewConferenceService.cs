/*
 * Contract that asynchronously fetches a ConferenceDescription from a given URL.
 */
using System.Threading.Tasks;
using Events.DAL;

namespace Events.Services
{
    public interface IPreviewConferenceService
    {
        Task<ConferenceDescription> GetConferenceAsync(string url);
    }
}
