/*
 * Builds the ordered list of update behaviors for a conference and downloads them while the
 * internet is reachable. It then applies every behavior in the same order, whether or not the
 * download ran. The behaviors come from a factory that is resolved through the Mvx container on
 * each load. Each download and apply step checks the cancellation token first. Both loops pass
 * rethrow as false, so a WebException from one behavior is logged and the remaining behaviors
 * still run.
 */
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
		/// Returns at once when the behavior reports no update is needed. With rethrow set, a
		/// WebException is logged and passed on to the caller; otherwise it is only logged. A
		/// cancelled token throws OperationCanceledException, which this method does not catch.
		/// </summary>
		private async Task DownloadUpdate(IUpdateBehavior updateStrategy, bool rethrow, CancellationToken cancellationToken)
		{
			if (!updateStrategy.ShouldUpdate)
				return;
			try
			{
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
		/// Unlike DownloadUpdate, this makes no ShouldUpdate check, so every behavior it is given
		/// is asked to apply.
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

			var context = conference.Context;
			var strategies = new List<IUpdateBehavior>();
			// The time zone comes first: the content's dates are read in it. Settings bring the
			// conference's configuration; both are mandatory for a downloaded conference.
			strategies.Add(updateFactory.GetTimeZoneUpdate(context));
			strategies.Add(updateFactory.GetSettingsUpdate(context));
			// Speakers, sessions and tracks all come with the content update.
			strategies.Add(updateFactory.GetPersistantUpdate(context));

			strategies.Add(updateFactory.GetAttendeesUpdate(context));
			strategies.Add(updateFactory.GetAboutUpdate(context));
			strategies.Add(updateFactory.GetIndoorMapUpdate(context));
			strategies.Add(updateFactory.GetLocationsUpdate(context));
			strategies.Add(updateFactory.GetSponsorsUpdate(context));
			strategies.Add(updateFactory.GetNotificationsUpdate(context));

			// When offline, the version sync and all downloads are skipped, but the loop below
			// still calls ApplyUpdate on every behavior.
			if (_networkReachability.InternetConnectionStatus == NetworkStatus.Reachable)
			{
				try
				{
					// The versions this conference's server offers are fetched before any
					// behavior is downloaded; ShouldUpdate compares against them.
					await VersionsHelper.SyncVersionsAsync(context, strategies).ConfigureAwait(false);
					foreach (var str in strategies)
					{
						await DownloadUpdate(str, false, cancellationToken);
					}
				}
				catch (AggregateException e)
				{
					// Only an AggregateException ends the download loop early here, because
					// WebExceptions are already absorbed for each behavior.
					_logger.Debug("Some exceptions while downloading update: {0}", e.Message);
				}
			}

			foreach (var updateStrategy in strategies)
			{
				ApplyUpdate(updateStrategy, false, cancellationToken);
			}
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
