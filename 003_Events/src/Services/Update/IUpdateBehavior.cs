/*
 * One updatable area: a version key, whether an update is due or mandatory, a full cancellable
 * update, or separate load and apply steps.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Events.Services.Update
{
    public interface IUpdateBehavior
    {
        string VersionKey { get; }

        bool ShouldUpdate { get; }

        Task UpdateAsync(CancellationToken cancellationToken);

        void CancelUpdate();

        Task<bool> LoadUpdateAsync(CancellationToken cancellationToken);

        void ApplyUpdate();

        bool Mandatory { get; }
    }
}
