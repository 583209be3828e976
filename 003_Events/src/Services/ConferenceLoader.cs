namespace Events.Services
{
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.Threading;
	using System.Threading.Tasks;
	using Cirrious.CrossCore;
	using Conference;
	using IOC;
	using Logging;
	using Net.Reachability;
	using Update;
	using Update.Behavior;

	/// <summary>
	/// Runs every update behavior in list order. Downloads happen only when the network is
	/// reachable, but every behavior is applied either way, so previously stored data is still
	/// applied offline.
	/// </summary>
	internal sealed class ConferenceLoader : IConferenceLoader
	{
		private readonly ILogger _logger;
		private readonly INetworkReachability _networkReachability;

		public ConferenceLoader(ILogger logger, INetworkReachability networkReachability)
		{
			_logger = logger;
			_networkReachability = networkReachability;
		}

		/// <summary>
		/// Behaviors whose ShouldUpdate is false are skipped. Only WebException is caught, and with
		/// rethrow false a failed download is logged and the next behavior still runs.
		/// </summary>
		private async Task DownloadUpdate(IUpdateBehavior updateStrategy, bool rethrow, CancellationToken cancellationToken)
		{
			if (!updateStrategy.ShouldUpdate)
				return;
			try
			{
				// Cancellation raises OperationCanceledException, which is not caught here and
				// ends the whole load.
				cancellationToken.ThrowIfCancellationRequested();
				await updateStrategy.LoadUpdateAsync(cancellationToken).ConfigureAwait(false);

			}
			catch (WebException e)
			{
				_logger.Debug("Failed to download update {0}: {1}", updateStrategy.GetType().Name, e.Message);
				if (rethrow)
					throw;
			}

		}

		/// <summary>
		/// No ShouldUpdate check here, so each behavior's ApplyUpdate decides for itself whether
		/// there is anything to apply.
		/// </summary>
		private void ApplyUpdate(IUpdateBehavior updateStrategy, bool rethrow, CancellationToken cancellationToken)
		{

			try
			{
				cancellationToken.ThrowIfCancellationRequested();
				updateStrategy.ApplyUpdate();


			}
			catch (WebException e)
			{
				_logger.Debug("Failed to apply update {0}: {1}", updateStrategy.GetType().Name, e.Message);
				if (rethrow)
					throw;
			}
		}

		public async Task LoadAsync(IConference conference, CancellationToken cancellationToken = default (CancellationToken))
		{
			var updateFactory = Mvx.Resolve<IUpdateStrategyFactory>();

			var strategies = new List<IUpdateBehavior>();
			strategies.Add(updateFactory.GetInstance<SpeakersUpdateStrategy>());
			strategies.Add(updateFactory.GetInstance<SpeakersUpdateStrategy>());

			strategies.Add(updateFactory.GetInstance<AttendeeUpdateStrategy>());
			strategies.Add(updateFactory.GetInstance<AchievementStrategy>());
			strategies.Add(updateFactory.GetInstance<TagUpdateStrategy>());
			strategies.Add(updateFactory.GetInstance<AboutUpdateStrategy>());
			strategies.Add(updateFactory.GetInstance<ScheduleUpdateStrategy>());
			strategies.Add(updateFactory.GetInstance<FloorMapUpdateStrategy>());
			strategies.Add(updateFactory.GetInstance<VenueUpdateStrategy>());
			strategies.Add(updateFactory.GetInstance<SponsorsUpdateStrategy>());
			strategies.Add(updateFactory.GetInstance<NotificationsUpdate>());
			strategies.Add(updateFactory.GetInstance<RoomsStrategy>());
			strategies.Add(updateFactory.GetInstance<MediaPartnersStrategy>());
			strategies.Add(updateFactory.GetInstance<BattleModeUpdateStrategy>());

			// The shared converter gets this conference's version before any behavior is
			// downloaded or applied.
			Mvx.Resolve<IScheduleConverter>().Version = conference.Version;

			if (_networkReachability.IsReachable)
			{
				try
				{
					foreach (var str in strategies)
					{
						await DownloadUpdate(str, false, cancellationToken);
					}
				}
				catch (AggregateException e)
				{
					_logger.Debug("Some exceptions while downloading update: {0}", e.Message);
				}
			}

			// Apply runs in the same order as the list above, so reordering the list changes the
			// order updates are applied.
			foreach (var updateStrategy in strategies)
			{
				ApplyUpdate(updateStrategy, false, cancellationToken);
			}

			// Set even when downloads failed or the network was unreachable. It marks that loading
			// finished, not that the data is current.
			conference.UpdateCompleted = true;
		}

		private async void LoadUnimportantResources(IConference conference)
		{
			_logger.Debug("Start loading unimportant");
			var loader = Mvx.Resolve<IMvxCacheLoader>();
			if (conference.Settings.Logo.BackgroundUrl != null)
				await loader.DownloadToCache(conference.Settings.Logo.BackgroundUrl).ConfigureAwait(false);
			_logger.Debug("Finish loading unimportant");

		}
	}
}
