/*
 * Searches conferences by a string, asynchronously. The token defaults to none, so callers may
 * omit cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using Events.Data.DTO;

namespace Events.DAL.Accessors.Interface
{
    public interface IConferenceSearchDAO
    {
        Task<ConferencesSearchResult> Search(
            string searchString,
            CancellationToken cancellationToken = default(CancellationToken));
    }
}
