/*
 * Gets the conference startup bundle asynchronously.
 */
using System.Threading.Tasks;
using Events.Data.DTO;

namespace Events.Services
{
    public interface IConferenceStartupBundleProvider
    {
        Task<ConferenceStartupBundle> GetAsync();
    }
}
