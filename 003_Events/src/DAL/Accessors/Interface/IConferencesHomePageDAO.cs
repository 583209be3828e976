/*
 * Fetches the conferences home page result asynchronously; callers must pass a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Events.Data.DTO;
using Events.Domain;
using Events.Domain.Entities;

namespace Events.DAL.Accessors.Interface
{
    public interface IConferencesHomePageDAO
    {
        Task<ConferencesHomeResult> FetchConferencesHomePageAsync(CancellationToken cancellationToken);
    }
}
