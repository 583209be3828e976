/*
 * Loads a content update and then an extended content update through the update manager's loaders,
 * and keeps both until ApplyUpdate writes them in one transaction. After writing, it starts a
 * resource download for each update and equalizes the "content" version. ShouldUpdate combines the
 * version check with an in-progress flag. A load sets that flag; a failed load clears it, and so
 * does ApplyUpdate once it gets past its early return. LoadUpdateAsync must succeed before
 * ApplyUpdate; otherwise ApplyUpdate finds no updates and returns. Completion events from the
 * resource loaders set flags that NotifyResourcesDownloaded checks under a lock.
 */
using System;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Plugins;
using Events.Logging;
using Events.PlatformBridge;
using System.Threading;
using Events.Services.Update.Transport;
using Events.Utils;

namespace Events.Services.Update.Behavior
{
	internal class PersistantConferenceUpdateStrategy : IUpdateBehavior
	{
		/// <summary>
		/// Replaced on every load; CancelUpdate cancels whichever source the latest load created.
		/// </summary>
		protected CancellationTokenSource _cancellationSource = new CancellationTokenSource();

		protected readonly ILogger _logger;

		protected readonly IUpdateManager _manager;

		protected readonly ConferenceContext _context;

		protected readonly IPreferences _preferencesProvider;

		protected readonly NotificationCenter _notificationsCenter;

		/// <summary>
		/// NotifyResourcesDownloaded treats resources as finished only when this is zero;
		/// BaseUpdateStrategyAllTasksCompleted lowers it by one.
		/// </summary>
		private volatile int _loaderResourcesCount;

		public PersistantConferenceUpdateStrategy(IUpdateManager manager,
												  ConferenceContext context,
		                                          IPreferences preferencesProvider,
												  NotificationCenter notificationsCenter)
		{
			_manager = manager;
			_context = context;
			_preferencesProvider = preferencesProvider;
			_notificationsCenter = notificationsCenter;

			_logger = LoggerFactory.Create(this);
		}

		/// <summary>
		/// If the load throws, ApplyUpdate is never reached and the exception propagates.
		/// </summary>
		public virtual async Task UpdateAsync(CancellationToken cancellationToken)
		{
			_logger.Info("UpdateAsync");
			await LoadUpdateAsync(cancellationToken);
			ApplyUpdate();
		}

		/// <summary>
		/// The same key drives both the ShouldUpdate version check and EqualizeVersions after a
		/// successful apply.
		/// </summary>
		public string VersionKey
		{
			get { return "content"; }
		}

		#region Update and resource download completion checking

		private volatile object _resourceDownloadingNotificationLocker = new object();

		/// <summary>
		/// Does nothing past the log unless both loader flags are set and the counter is zero; in
		/// that case it only logs that everything finished.
		/// </summary>
		private void NotifyResourcesDownloaded()
		{
			lock (_resourceDownloadingNotificationLocker)
			{
				_logger.Debug(@"NotifyResourcesDownloaded: ext={0}, content={1} leftResources: {2}",
					_extendedContentResourcesDownloaded,
					_contentResourcesDownloaded,
					_loaderResourcesCount);

				if (!_extendedContentResourcesDownloaded || !_contentResourcesDownloaded ||
					_loaderResourcesCount != 0)
				{
					return;
				}

				_logger.Debug(@"All resources downloaded");
			}
		}

		private void ContentResourcesAllTasksCompleted(object sender, EventArgs e)
		{
			_contentResourcesDownloaded = true;
			NotifyResourcesDownloaded();
		}

		private void ExtendedResourceLoaderCompleted(object sender, EventArgs e)
		{
			_extendedContentResourcesDownloaded = true;
			NotifyResourcesDownloaded();
		}
		#endregion

		#region Update loading

		private volatile object _updateListDownloadingLocker = new object();

		private bool _updateInProgress = false;

		/// <summary>
		/// Lowers the counter under its own lock, then runs the shared completion check.
		/// </summary>
		private void BaseUpdateStrategyAllTasksCompleted(object sender, EventArgs e)
		{
			lock (_updateListDownloadingLocker)
			{
				_loaderResourcesCount--;
			}

			_logger.Info(sender + " has ended resource loading!");

			NotifyResourcesDownloaded();
		}

		public void CancelUpdate()
		{
			if (_cancellationSource != null)
			{
				_cancellationSource.Cancel();
			}
		}

		private ContentUpdate _contentUpdate;

		private ExtendedContentUpdate _extendedContentUpdate;

		private bool _contentResourcesDownloaded;

		private bool _extendedContentResourcesDownloaded;

		/// <summary>
		/// Returns true only on success; a failure is rethrown, not reported as false.
		/// </summary>
		public virtual async Task<bool> LoadUpdateAsync(CancellationToken cancellationToken)
		{
			// Set before loading so ShouldUpdate reports false while this update is under way;
			// ApplyUpdate clears it, as does a failed load.
			_updateInProgress = true;

			try
			{
				_cancellationSource = new CancellationTokenSource();
				// The linked token fires if either the caller's token or CancelUpdate cancels, so
				// both can stop the two loads.
				CancellationToken ct = CancellationTokenSource.CreateLinkedTokenSource(_cancellationSource.Token,
					cancellationToken).Token;

				_logger.Info("LoadUpdateAsync has started");

				ContentUpdate contentUpdate = await _manager.GetLoaderForUpdateType<ContentUpdate>(_context).LoadUpdateAsync(ct);
				_logger.Info("contentUpdate was loaded");

				ExtendedContentUpdate extContentUpdate =
					await _manager.GetLoaderForUpdateType<ExtendedContentUpdate>(_context).LoadUpdateAsync(ct);
				// The fields are assigned only after both loads succeed, so a failure in the
				// second load leaves no half-set pair for ApplyUpdate.
				_contentUpdate = contentUpdate;
				_extendedContentUpdate = extContentUpdate;
				_logger.Info("extendedContent was loaded");
			}
			catch (Exception ex)
			{
				_logger.Error(ex);
				// Clears the flag before rethrowing, so ShouldUpdate can allow a retry after a
				// failed load.
				_updateInProgress = false;
				throw;
			}

			return true;
		}

		public virtual bool ShouldUpdate
		{
			// Example: the version check says content is outdated, but a load is running, so this
			// returns false.
			get { return VersionsHelper.ShouldUpdate(VersionKey) && !_updateInProgress; }
		}

		public virtual void ApplyUpdate()
		{
			// This return comes before the try, so the in-progress flag is not cleared on this
			// path.
			if (_contentUpdate == null || _extendedContentUpdate == null)
			{
				return;
			}

			_logger.Info("ApplyUpdate has started");

			try
			{
				// Both updates go through one transaction and are committed together after the
				// second Apply.
				using (IUpdateTransaction transaction = _manager.BeginTransaction())
				{
					_manager.Apply(transaction, _contentUpdate);
					_logger.Info("contentUpdate was applied");
					_manager.Apply(transaction, _extendedContentUpdate);
					_logger.Info("extendedContent was applied");

					transaction.Commit();
					_logger.Info("Transaction was commited");
				}

				// Resource downloads start only after the commit; their completion handlers set
				// the flags that NotifyResourcesDownloaded checks.
				var loader = _contentUpdate.GetResourceLoader(_context);
				loader.AllTasksCompleted += ContentResourcesAllTasksCompleted;
				loader.Start();
				var extendedContentUpdateLoader = _extendedContentUpdate.GetResourceLoader(_context);
				extendedContentUpdateLoader.AllTasksCompleted += ExtendedResourceLoaderCompleted;
				extendedContentUpdateLoader.Start();
				// Clearing the pair makes a second ApplyUpdate without a new load return at once.
				_contentUpdate = null;
				_extendedContentUpdate = null;

				// Reached only if the commit and both loader starts succeeded; any throw above
				// skips this.
				VersionsHelper.EqualizeVersions(VersionKey);

				_logger.Debug("Content downloaded");
			}
			catch (Exception ex)
			{
				_logger.Error("An exception was caught at ApplyUpdate: " + ex.ToString());
				throw;
			}
			finally
			{
				// Runs on success and on failure, so an applied or failed update never leaves
				// ShouldUpdate stuck at false.
				_updateInProgress = false;
				_logger.Info("ApplyUpdate has ended.");
			}
		}

		#endregion

		#region Implementation of IUpdateBehavior

		public bool Mandatory { get { return true; } }

		#endregion
	}
}
