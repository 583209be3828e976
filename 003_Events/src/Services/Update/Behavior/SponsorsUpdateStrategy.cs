/*
 * Obsolete update strategy for sponsor data: loading fetches the sponsor URL's content and
 * discards it, and applying only records the sponsor version as current via VersionsHelper. The
 * download is tied to the strategy's own cancellation source, so CancelUpdate is what stops it;
 * the token passed to the interface methods is not handed to the request. Updating through it is
 * optional, since Mandatory is false.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Events.Services.Update.Behavior
{
    [Obsolete ("SponsorsUpdateStrategy is deprecated; It's normal web View;")]
    internal sealed class SponsorsUpdateStrategy : IUpdateBehavior
    {
        private readonly ConferenceContext _context;
        private CancellationTokenSource _cancellationSource = new CancellationTokenSource ();

        public SponsorsUpdateStrategy (ConferenceContext context)
        {
            _context = context;
        }

        public string VersionKey { get { return "sponsors"; } }


        async Task IUpdateBehavior.UpdateAsync (CancellationToken ct)
        {
            await LoadUpdateAsyncInternal (ct);
        }

        void IUpdateBehavior.CancelUpdate ()
        {
            _cancellationSource.Cancel ();
            _cancellationSource.Dispose ();
        }


        bool IUpdateBehavior.ShouldUpdate {
            get { return VersionsHelper.ShouldUpdate (VersionKey); }
        }


        Task<bool> IUpdateBehavior.LoadUpdateAsync (CancellationToken ct)
        {
            return LoadUpdateAsyncInternal (ct);
        }

        void IUpdateBehavior.ApplyUpdate ()
        {
            VersionsHelper.EqualizeVersions (VersionKey);
        }


        private async Task<bool> LoadUpdateAsyncInternal (CancellationToken ct)
        {
            var cancellationSource = _cancellationSource;
            var request = new AsyncStringRequest (_context.GetSponsorUrl (), cancellationSource.Token);
            string content = await request.StartAsync ();
            // The downloaded text is not used; success is reported once the request completes.
            return true;
        }


        public bool Mandatory
        {
            get { return false; }
        }
    }
}
