/*
 * Drives the screen that downloads and opens one conference. Init must run first: it loads the
 * conference description that every display property reads, and it throws if none exists. The
 * download command runs LoadConference, which opens the conference through the helper with a fresh
 * cancellation token and tracks busy and error state. On success it navigates to either the
 * networking login start or the main menu. CancelLoading stops a running download, and the
 * registration command opens the registration link in a modal web view.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using Events.AppSettings;
using Events.Components;
using Events.Components.Impl;
using Events.Conference;
using Events.DAL;
using Events.DAL.Accessors.Interface;
using Events.Data.DTO;
using Events.Extensions;
using Events.Logging;
using Events.Navigation;
using Events.PlatformBridge;
using Events.Utils;


using System.Runtime.CompilerServices;

namespace Events.ViewModels
{
    using Extensions = Events.Extensions.MvxBundleExtensions;

	public class OpenConferenceViewModel : BaseViewModel 
	{
		private readonly IConferenceAccessor _conferenceAccessor;
		private readonly IAlertService _alertService;
		private readonly ILogger _logger;
		private readonly Events.Components.IComponentManager _componentManager;
		private readonly IOpenConferenceHelper _openHelper;

		private ConferenceDescription _conferenceDescription;
		private CancellationTokenSource _cancellationSource;

		private bool _isDownloading;
		private bool _isDownloadErrorHappened;
		private bool _isConferencePrepublished;
		private MvxCommand _downloadConferenceCommand;

        public event EventHandler LoadingCompleted;
        private MvxCommand _openRegistrationCommand;

		public OpenConferenceViewModel(
			IConferenceAccessor conferenceAccessor, 
			IAlertService alertService,
			ILogger logger,
			IComponentManager componentManager,
			IOpenConferenceHelper openHelper
			)
		{
			_conferenceAccessor = conferenceAccessor;
			_alertService = alertService;
			_logger = logger;
			_componentManager = componentManager;
			_openHelper = openHelper;
		}

		public void Init(int conferenceId, bool isConferencePrepublished = false)
		{
		    // The prepublished flag selects which description is fetched, and it is kept for the
		    // startup bundle built later.
		    _conferenceDescription = _conferenceAccessor.GetDescriptionById(conferenceId, isConferencePrepublished);
		    _isConferencePrepublished = isConferencePrepublished;
            if (_conferenceDescription == null)
            {
                _logger.Error("Missed conference description! Terminating");
                throw new InvalidOperationException("Missed conference description");
            }
		}

		/// <summary>
		/// Nothing awaits this async void method, so every outcome is handled here: cancellation
		/// returns quietly, other failures go to ProcessDownloadError, and only success reaches
		/// navigation.
		/// </summary>
		private async void LoadConference()
		{
			// A new token source for each attempt lets CancelLoading target only the current
			// download.
			_cancellationSource = new CancellationTokenSource();
			IsDownloadErrorHappened = false;
			// Setting this disables both commands until the finally block clears it.
			IsDownloading = true;

            var appsettings = Mvx.Resolve<IAppSettings>();
			try
			{
			    var confStartupBundle = new ConferenceStartupBundle
			    {
			        ConferenceId = ConferenceId,
			        IsPreview = _isConferencePrepublished,
			        ServerMode = appsettings.ServerMode
			    };
			    await _openHelper.OpenConference(confStartupBundle, _conferenceDescription, false, _cancellationSource.Token);
			}
			catch (OperationCanceledException)
			{
				_logger.Debug ("Download {0} was cancelled", ConferenceId);
				return;
			}
			catch (Exception ex)
			{
				ProcessDownloadError(ex);
				return;
			}
			finally
			{
				IsDownloading = false;
			}

            // Reached once the conference is open.
            NavigateNextPage(ConferenceId);
		}

        private void NavigateNextPage(int conferenceId)
	    {
	        // A cancel that arrives after the download still stops navigation.
	        if (_cancellationSource.Token.IsCancellationRequested)
	            return;

            var b = new MvxBundle();
            // Both targets are shown with this bundle, marked by SetClearTop(true), as the
            // presentation bundle.
            b.SetClearTop(true);

	        if (ShouldShowNetworkingFirstpage(conferenceId))
	        {
                ShowViewModel<NetworkingNativeLoginStartViewModel>(null, b);
	        }
	        else
	        {
                ShowViewModel<MainMenuViewModel>(null, b);
	        }
	    }

        bool ShouldShowNetworkingFirstpage(int conferenceId)
        {
            // A fresh Conference is built just for its preferences and login state, which do not
            // need parsed settings.
            var conf = Conference.Conference.GetById(conferenceId);
            // The networking login page is shown only when the feature is on, the stored
            // preference (default true) allows it, and nobody is logged in; a logged-in user
            // always goes to the main menu.
            return _componentManager.IsFeatureEnabled("Networking")
                && (bool) conf.PreferencesStore.GetPreference("appstart#shouldStartFromLogin", true)
                && conf.User == null;
        }

		public void CancelLoading()
		{
			// Before the first download there is no source, so this does nothing.
			if (_cancellationSource != null)
				_cancellationSource.Cancel();
		}

	    private void ProcessDownloadError(Exception ex)
        {
            _logger.Error("Failed to download conference", ex);
            _logger.Debug(ex.ToString());
            IsDownloadErrorHappened = true;
            // The same network-unreachable message is shown for any failure, with an empty title.
            _alertService.Show(string.Empty, Strings.Network_unreachable_message);
        }

        void OpenRegistration()
        {
            if (RegistrationLink == null)
            {
                _logger.Warning("RegistrationLink is null. Abort openning registration!");
                return;
            }

            var validRegistrationLink = RegistrationLink;

            // The conference colour is passed to the web view; it falls back to #ff0000 when the
            // description has none.
            var registerParams = UniversalWebViewModel.CreateViewModelParametersBundle(
            validRegistrationLink, null, Strings.Title_conferenceRegistration,
            Components.Impl.WebViewBackAction.Close,
            ConferenceColorHexString, true, true, null, false, false, true);
            var presentationHints = PresentationFactory.CreateModal();
            ShowViewModel<UniversalWebViewModel>(registerParams, presentationHints);
        }

	    #region props

		/// <summary>
		/// Parameters of Init when the conference is shown from the list.
		/// </summary>
		public sealed class NavParameter
		{
			public NavParameter(int conferenceId)
			{
				this.conferenceId = conferenceId;
			}

			public int conferenceId { get; private set; }
		}

		/// <summary>
		/// Like the other description-backed properties, this throws if read before Init has set
		/// the description.
		/// </summary>
		public int ConferenceId { get { return _conferenceDescription.Id; } }

		/// <summary>
		/// Set when the last download failed; cleared when a download starts.
		/// </summary>
		public bool IsDownloadErrorHappened
		{
			get { return _isDownloadErrorHappened; }
			private set
			{
				// Raises a change notification on every set, even when the value is unchanged.
				_isDownloadErrorHappened = value;
				RaisePropertyChanged(() => IsDownloadErrorHappened);
			}
		}

		public string Description { get { return _conferenceDescription.Description; } }
		public string BackroundImagePath { get { return _conferenceDescription.Background; } }
		public string Time { get { return _conferenceDescription.Time; } }
		public string Place { get { return _conferenceDescription.Place; } }
		public override string Title { get { return _conferenceDescription.Title; } }
		public string IconUrl { get { return _conferenceDescription.Icon; } }
        public string ConferenceColorHexString { get { return _conferenceDescription.Color ?? "#ff0000"; } }
        public string RegistrationLink { get { return _conferenceDescription.RegistrationLink; } }

        public bool IsDownloading
        {
            get { return _isDownloading; }
            set 
            {
                if (_isDownloading != value)
                {
                    _isDownloading = value;
                    RaisePropertyChanged(() => IsDownloading);
					// Refreshing CanExecute disables downloading and registration while a download
					// runs.
					DownloadConferenceCommand.RaiseCanExecuteChanged();
                    OpenRegistrationCommand.RaiseCanExecuteChanged();
                }
            }
        }
		public MvxCommand DownloadConferenceCommand 
		{
			get 
			{
				// Created once; its CanExecute reads IsDownloading, so a second download cannot
				// start while one runs.
				_downloadConferenceCommand = _downloadConferenceCommand ?? new MvxCommand(LoadConference, () => !IsDownloading);
				return _downloadConferenceCommand;
			}
		}

		public MvxCommand OpenRegistrationCommand
        {
            get
            {
                _openRegistrationCommand = _openRegistrationCommand ??
                                      new MvxCommand(OpenRegistration, () => !IsDownloading);

                return _openRegistrationCommand;
            }
        }
	    #endregion
	}
}
