/*
 * Provides the shared download-then-apply flow for update behaviours of one update type.
 * LoadUpdateAsync asks the update manager for a loader, fetches with a token linked to the
 * caller's token and an internal source, stores the result in Update and calls the
 * UpdateDownloaded hook. ApplyUpdate then writes the stored update inside a committed transaction,
 * clears it, and equalizes versions when a VersionKey is defined.
 */
namespace Events.Services.Update.Behavior
{
    using Events;
    using Events.Services.Update;
    using Events.Utils;
    using System.Threading;
    using System.Threading.Tasks;

    internal abstract class BaseUpdateStrategy<TIUpdate> : IUpdateBehavior where TIUpdate : class, IUpdate
    {
        protected readonly IUpdateManager _updateManager;
        protected readonly ConferenceContext _context;
        protected readonly NotificationCenter _notificationsCenter;

        protected readonly Events.Logging.ILogger _logger = Events.Logging.LoggerFactory.Create<BaseUpdateStrategy<TIUpdate>>();
        /// <summary>
        /// CancelUpdate cancels this source, which stops a load through the linked token regardless
        /// of the caller's own token.
        /// </summary>
        protected CancellationTokenSource _cancellationSource = new CancellationTokenSource();
        protected bool _isDownloading;

        public BaseUpdateStrategy(IUpdateManager updateManager, ConferenceContext context, NotificationCenter notificationsCenter)
        {
            this._updateManager = updateManager;
            this._context = context;
            this._notificationsCenter = notificationsCenter;
        }

        string IUpdateBehavior.VersionKey
        {
            get { return VersionKey; }
        }

        protected virtual string VersionKey
        {
            get { return null; }
        }

        public virtual bool ShouldUpdate
        {
            // With no VersionKey an update is always wanted; otherwise VersionsHelper decides from
            // that key.
            get { return VersionKey == null || VersionsHelper.ShouldUpdate(VersionKey); }
        }

        public virtual TIUpdate Update { get; protected set; }

        public virtual async Task UpdateAsync(CancellationToken ct)
        {
            // ApplyUpdate runs whether or not anything arrived; with a null Update it logs and
            // returns.
            var hasUpdate = await LoadUpdateAsync(ct);
            ApplyUpdate();
        }

        public virtual async Task<bool> LoadUpdateAsync(CancellationToken ct)
        {
            var update = await this.GetUpdateAsync(ct);
            this.Update = update;
            UpdateDownloaded();
            return this.Update != null;
        }

        protected virtual async Task<TIUpdate> GetUpdateAsync(CancellationToken ct)
        {
            var loader = _updateManager.GetLoaderForUpdateType<TIUpdate>(_context);
            // The linked token is cancelled when either source cancels, so both CancelUpdate and
            // the caller can stop the load.
            return await loader.LoadUpdateAsync(CancellationTokenSource.CreateLinkedTokenSource(_cancellationSource.Token, ct).Token);
        }

        protected virtual void UpdateDownloaded()
        {
        }

        public virtual void CancelUpdate()
        {
            if (_cancellationSource != null)
            {
                _cancellationSource.Cancel();
            }
        }

        public virtual void ApplyUpdate()
        {
            _logger.Info("Update applying has started");

            if (this.Update == null)
            {
                _logger.Info("Update is null; stop applying update");
                return;
            }

            // Apply and Commit share one using block, so if Apply throws the commit is skipped and
            // the transaction is still disposed.
            using (var transaction = _updateManager.BeginTransaction())
            {
                _updateManager.Apply(transaction, this.Update);
                transaction.Commit();
            }

            // Clearing Update after the commit makes a second ApplyUpdate call find null and do
            // nothing.
            this.Update = null;

            _logger.Info("Update applying has ended");

            // Versions are equalized only after the commit succeeds; an exception above leaves
            // them as they were, so ShouldUpdate can still ask for this update.
            if (VersionKey != null)
            {
                VersionsHelper.EqualizeVersions(VersionKey);
            }
        }

        public virtual bool Mandatory { get { return false; } }
    }
}
