/*
 * Async rating contract: start, submit a float rating for a report id, and read user or total
 * ratings, which may be null.
 */
using System.Threading.Tasks;

namespace Events.Services
{
    public interface IRatingService
    {
        Task StartAsync();
        Task SubmitRatingAsync(int reportId, float rating);

        Task<float?> GetUserRatingAsync(int reportId);

        Task<float?> GetTotalRatingAsync(int reportId);
    }
}
