/*
 * Downloads content updates for the open conference and holds them until ApplyUpdate installs
 * them. CheckForUpdatesAsync builds one strategy per kind of data, syncs versions, loads each kind
 * that should update and stores what it kept together with the conference id. ApplyUpdate runs
 * them only if that same conference is still open and no check is downloading. The pending list,
 * the two flags and the id are shared by both paths and are touched under _lockObject, since a
 * check awaits on other threads while ApplyUpdate may be called at any time.
 */
using System.Collections.Generic;
using Cirrious.CrossCore;
using Events.DAL.Repository;
using System;
using Events.Logging;
using Events.ViewModels;
using Events.IOC;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.CrossCore.Core;
using Events.Utils;
using Events.Services.Update;
using Events.DAL.Accessors.Interface;
using Events.Services;
using Events.Services.Update.Transport;
using Events.Conference;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Events.Services.Update.Behavior;

namespace Events
{
	[Implementation(Lazy = true, Scope = Scope.Singleton)]
	public class UpdateService : IUpdateService
	{
		private readonly IConferenceManager _conferenceManager;
		private readonly IUpdateStrategyFactory _updateStrategyFactory;
		/// <summary>
		/// Optional; when null, checks run without starting or stopping an indicator.
		/// </summary>
		private readonly INetworkIndicator _networkIndicator;
		private readonly IConferenceAccessor _conferenceAccessor;
		private readonly ILogger _logger;

		/// <summary>
		/// Raised after a check that downloaded a newer data version, on the thread that finished
		/// the check, which is not necessarily the UI thread.
		/// </summary>
		public event EventHandler UpdateDownload;
		public event EventHandler UpdateApplied;

		public UpdateService(IConferenceManager conferenceManager, IUpdateStrategyFactory updateStrategyFactory, ILogger logger, IConferenceAccessor conferenceAccessor, INetworkIndicator networkIndicator = null)
		{
			_conferenceManager = conferenceManager;
			_updateStrategyFactory = updateStrategyFactory;
			_logger = logger;
			_networkIndicator = networkIndicator;
			_conferenceAccessor = conferenceAccessor;
		}

		#region IUpdateSrvice implementation

		private readonly object _lockObject = new object ();

		public bool ApplyUpdate()
		{
		    try
		    {
                _logger.Debug("Applying update. Downloaded {0} conf current {1} conf", _downloadedConferenceId, _conferenceManager.IsConferenceOpened ? _conferenceManager.CurrentConference.Id : 0);
                lock (_lockObject)
                {
                    // The pending list belongs to the conference it was downloaded for: updates
                    // fetched for conference 7 are dropped, not applied, once conference 9 or no
                    // conference is open.
                    if (!_conferenceManager.IsConferenceOpened || _conferenceManager.CurrentConference.Id != _downloadedConferenceId)
                    {
                        _updates = null;
                        _logger.Debug("Reseting updates");
                        return false;
                    }

                    // While a check is downloading, the call returns false but keeps any pending
                    // list for a later try.
                    if (_updates == null || _isUpdating)
                    {
                        return false;
                    }

                    foreach (var update in _updates)
                    {
                        // Applied inside the lock in list order, so the time zone goes first; if
                        // one throws, _updates is not cleared and the catch below returns false.
                        update.ApplyUpdate();
                    }

                    _updates = null;
                }
                _logger.Debug("Applying update ended for conference {0}", _downloadedConferenceId);
                NotifyUpdateApplied();

                return true;
            }
		    catch (Exception ex)
		    {
		        _logger.Debug("Exception was caught at Applying update: " + ex);
		        return false;
		    }
		}

		/// <summary>
		/// Registers the conference's stored time zone in a TimeZoneUpdateTransport before versions
		/// are synced; if this throws, the outer catch ends the check as failed.
		/// </summary>
		private void PrepareUpdate(IConference conference)
		{
			var timeZone = _conferenceAccessor.GetById(conference.Id).TimeZone;
			Mvx.RegisterSingleton(new TimeZoneUpdateTransport(timeZone));
		}

		#endregion

		#region Observation

		private IEnumerable<IUpdateBehavior> _updates;
		/// <summary>
		/// _isUpdating covers only the download phase, while _isDownloadingUpdate also covers setup
		/// and is the flag that admits one check at a time.
		/// </summary>
		private bool _isUpdating;
		private bool _isDownloadingUpdate;
		private int _downloadedConferenceId;

		/// <summary>
		/// Caches the logo background image when the settings give a URL; it runs after the check's
		/// flags are released, and its failures are only logged.
		/// </summary>
		private async Task LoadAdditionalResources(IConference conference)
		{
	        _logger.Debug("Start loading unimportant");
	        var loader = Mvx.Resolve<IMvxCacheLoader>();

			if (conference.Settings.Logo.BackgroundUrl != null)
			{
				await loader.DownloadToCache(conference.Settings.Logo.BackgroundUrl).ConfigureAwait(false);
			}

			_logger.Debug("Finish loading unimportant");
		}

		/// <summary>
		/// Downloads, for the open conference, each kind of data the server offers in a newer
		/// version; ApplyUpdate applies them later. UpdateDownload is raised only when a newer
		/// version was downloaded. One check runs at a time; a kind whose download fails is skipped.
		/// </summary>
		public async Task CheckForUpdatesAsync()
		{
			IConference conference;
			// Claiming the slot under the lock makes an overlapping call return at once instead of
			// waiting. The conference is captured so every later step works on one conference even
			// if another opens meanwhile.
			lock (_lockObject)
			{
				if (_isDownloadingUpdate || !_conferenceManager.IsConferenceOpened)
				{
					return;
				}
				_isDownloadingUpdate = true;
				conference = _conferenceManager.CurrentConference;
			}

			var context = conference.Context;
			// The time zone comes first: the content's dates are read in it.
			var updates = new List<IUpdateBehavior>
			{
				_updateStrategyFactory.GetTimeZoneUpdate(context),
				_updateStrategyFactory.GetSettingsUpdate(context),
				_updateStrategyFactory.GetPersistantUpdate(context),
				_updateStrategyFactory.GetAttendeesUpdate(context),
				_updateStrategyFactory.GetLocationsUpdate(context),
				_updateStrategyFactory.GetIndoorMapUpdate(context),
				_updateStrategyFactory.GetAboutUpdate(context),
				_updateStrategyFactory.GetNotificationsUpdate(context),
				_updateStrategyFactory.GetMeetingsUpdate(context)
			};

			if (_networkIndicator != null)
			{
				_networkIndicator.Start();
			}
			// Sets _isUpdating, which makes ApplyUpdate refuse until OnUpdateTaskCompleted clears
			// it.
			OnUpdateTaskStarted(updates);
			try
			{
				PrepareUpdate(conference);
				await VersionsHelper.SyncVersionsAsync(context, updates).ConfigureAwait(false);

				var pending = new List<IUpdateBehavior>();
				var downloaded = false;
				foreach (var update in updates)
				{
					try
					{
						if (update.ShouldUpdate)
						{
							pending.Add(update);
							// Only a newer data version makes an update; the unversioned kinds
							// (notifications) load on every check and go along with one.
							var loaded = await update.LoadUpdateAsync(CancellationToken.None).ConfigureAwait(false);
							downloaded |= loaded && update.VersionKey != null;
						}
					}
					catch (WebException e)
					{
						// Only a WebException is handled per kind: that kind is dropped and the
						// rest continue, so a failed indoor map still lets attendees apply. Any
						// other exception reaches the outer catch and abandons the whole check.
						pending.Remove(update);
						_logger.Debug("Failed to download update {0}: {1}", update.GetType().Name, e.Message);
					}
				}

				lock (_lockObject)
				{
					// Pending kinds are kept only after a versioned download; if only
					// notifications loaded, the list is discarded. Any earlier unapplied list is
					// replaced either way.
					_updates = downloaded ? pending : null;
					_downloadedConferenceId = conference.Id;
				}
				OnUpdateTaskCompleted(updates, downloaded);
			}
			catch (Exception ex)
			{
				_logger.Error("Failed to check for updates: " + ex);
				OnUpdateTaskCompleted(updates, false);
			}
			finally
			{
				// Released before the extra resources load, so a new check may start while they
				// download.
				lock (_lockObject)
				{
					_isDownloadingUpdate = false;
				}
				if (_networkIndicator != null)
				{
					_networkIndicator.Stop();
				}
			}

			try
			{
				await LoadAdditionalResources(conference).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				_logger.Debug("Failed to load additional resources: " + ex.Message);
			}
		}

		private void OnUpdateTaskStarted(IEnumerable<IUpdateBehavior> updates)
		{
			lock (_lockObject)
			{
				_isUpdating = true;
			}
		}

		/// <summary>
		/// _isUpdating is cleared before the events fire, so a handler of UpdateDownload can call
		/// ApplyUpdate and get past that check.
		/// </summary>
		private void OnUpdateTaskCompleted(IEnumerable<IUpdateBehavior> updates, bool succesfully = true)
		{
			lock (_lockObject)
			{
				_isUpdating = false;
			}
			_logger.Info ("Finish loading content! Succesfully: " + succesfully);
			if (succesfully)
			{
			    NotifyUpdateDownloaded ();
			}

		}

		#endregion

		private void NotifyUpdateDownloaded()
		{
            Mvx.Resolve<NotificationCenter>().PostNotification(this, StandartNotificationsList.UpdateDownloaded);
            if (UpdateDownload != null)
                UpdateDownload(this, EventArgs.Empty);
		}

        private void NotifyUpdateApplied()
        {
            Mvx.Resolve<NotificationCenter>().PostNotification(this, StandartNotificationsList.UpdateApplied);
            // The schedule is laid out anew from the applied data, and the timetable is told.
            Mvx.Resolve<IScheduleCalculatorService>().Reset();
            Mvx.Resolve<NotificationCenter>().PostNotification(this, StandartNotificationsList.DataReloaded);
            if (UpdateApplied != null)
                UpdateApplied(this, EventArgs.Empty);
        }
	}
}
