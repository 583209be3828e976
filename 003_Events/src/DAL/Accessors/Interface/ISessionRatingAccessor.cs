/*
 * Saves or updates a session rating, reads a user's rating by report id, and fetches the
 * calculated rating, all asynchronously.
 */
using System.Threading.Tasks;
using Events.Data.Domain.Entities;

namespace Events.DAL.Accessors.Interface
{
    public interface ISessionRatingAccessor
    {
        Task SaveOrUpdateAsync(SessionRating rating);
        Task<SessionRating> GetForCurrentUserByEventIdAsync(string userId, int reportId);
        Task<SessionCalculatedRating> GetCalculatedRating(int reportId);
    }
}
