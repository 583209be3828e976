/*
 * Drives the start screen, where a conference is chosen by scanning, by a six-digit PIN or by
 * reopening the last one. Each path builds a ConferenceStartupBundle and passes it with a URI to
 * OpenConferenceByUri. That method fetches the conference description, stores it and opens the
 * conference, then shows either the networking login start or the main menu. PIN entry is filtered
 * in the PinCode setter and checked against a check digit in IsPinCodeValid, and PIN errors are
 * reported through PinCodeErrorMessage. OpeningStage tracks progress and gates the scan command.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.DAL;
using Events.DAL.Accessors.Interface;
using Events.Data.DTO;
using Events.Logging;
using Events.PlatformBridge;
using Events.Services;
using Events.Services.Login;
using Events.Utils;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Events.ViewModels
{
    public sealed class StartScanViewModel : BaseViewModel
    {
        public const int MaxPinLength = 6;

        private readonly IPreviewConferenceService _conferenceService;
        private readonly IConferenceAccessor _conferenceAccessor;
        private readonly ILogger _logger;
        private readonly IAlertService _alertService;
        private readonly IOpenConferenceHelper _openHelper;
        private readonly IConferencePreviewResolver _previewResolver;
        private readonly Components.IComponentManager _componentManager;

        public enum OpenConferenceStage
        {
            Idle, 
            Scanning, 
            Opening
        }

        private OpenConferenceStage _openConferenceStage = OpenConferenceStage.Idle;

        private bool _isEditingPin = false;
        private string _pinCode = null;
        private string _pinCodeErrorMessage = null;

        public StartScanViewModel(IPreviewConferenceService conferenceService, IConferenceAccessor conferenceAccessor,
            Components.IComponentManager componentManager, ILogger logger, IAlertService alertService, IOpenConferenceHelper openHelper,
                                  IConferencePreviewResolver previewResolver)
        {
            _conferenceService = conferenceService;
            _conferenceAccessor = conferenceAccessor;
            _logger = logger;
            _alertService = alertService;
            _openHelper = openHelper;
            _previewResolver = previewResolver;
            _componentManager = componentManager;
        }

        #region Commands

        MvxCommand _startScanCommand;
        public ICommand StartScanCommand
        {
            get
            {
                // Scanning is offered only while no conference is being opened; the command reads
                // OpeningStage each time its state is queried.
                _startScanCommand = _startScanCommand ?? new MvxCommand(StartScan, () => OpeningStage == OpenConferenceStage.Idle);
                return _startScanCommand;
            }
        }
        
        MvxCommand _openByPinCommand;
        public ICommand OpenByPinCommand
        {
            get
            {
                _openByPinCommand = _openByPinCommand ?? new MvxCommand(OpenByPin);
                return _openByPinCommand;
            }
        }
        
        MvxCommand _openRecentCommand;
        public ICommand OpenRecentConferenceCommand
        {
            get
            {
                // Enabled only when a last opened conference is stored; each check queries the
                // accessor again.
                _openRecentCommand = _openRecentCommand ?? new MvxCommand(OpenRecentConference, () => !(LastOpenedConference == null));
                return _openRecentCommand;
            }
        }

        #endregion

        public bool CanOpenByPin
        {
            get
            {
                // True only for exactly six characters with no pending error. The check digit is
                // tested later, in OpenByPin.
                return !string.IsNullOrEmpty(PinCode) && PinCode.Length == MaxPinLength && string.IsNullOrEmpty(PinCodeErrorMessage);
            }
        }

        public bool IsEditingPinCode 
        {
            get
            {
                return _isEditingPin;
            }
            set
            {
                if (_isEditingPin == value)
                {
                    return;
                }

                _isEditingPin = value;
                RaisePropertyChanged(() => IsEditingPinCode);
            }
        }

        public string PinCode
        {
            get { return _pinCode; }
            set 
            {
                int num;
                // Accepts the empty string or digits only. TryParse rules out digits from other
                // scripts, and All(char.IsDigit) rules out signs and spaces, so "-12" or " 12" are
                // rejected. A rejected value leaves the stored PIN and its error unchanged.
                bool isValidNumber = (int.TryParse(value, out num) && value.All(char.IsDigit)) || value == string.Empty;
                bool isValidLength = value.Length <= MaxPinLength;

                if (isValidNumber && isValidLength)
                {
                    if (value == _pinCode)
                    {
                        return;
                    }

                    _pinCode = value;
                    // Any accepted edit clears a previous error, which can make CanOpenByPin true
                    // again.
                    PinCodeErrorMessage = null;
                }

                // Both notifications are raised even for a rejected value, so a bound field can
                // re-read the stored PIN and drop the bad keystroke.
                RaisePropertyChanged(() => CanOpenByPin);
                RaisePropertyChanged(() => PinCode);
            }
        }

        public ConferenceEntity LastOpenedConference
        {
            get
            {
                return _conferenceAccessor.GetLastOpenedConference();
            }
        }

        public string PinCodeErrorMessage
        {
            get { return _pinCodeErrorMessage; } 
            set 
            {
                if (_pinCodeErrorMessage == value)
                {
                    return;
                }

                _pinCodeErrorMessage = value;
                RaisePropertyChanged(() => PinCodeErrorMessage);
                RaisePropertyChanged(() => CanOpenByPin);
            }
        }

        public OpenConferenceStage OpeningStage 
        {
            get
            {
                return _openConferenceStage;
            }
            set
            {
                if (_openConferenceStage != value)
                {
                    _openConferenceStage = value;
                    RaisePropertyChanged(() => OpeningStage);
                }
            }
        }

        /// <summary>
        /// Resolves the update service at call time and starts its check; the result of the call is
        /// not awaited.
        /// </summary>
        private static void CheckForUpdates()
        {
            Mvx.Resolve<IUpdateService>().CheckForUpdatesAsync();
        }

        static bool IsPinCodeValid(string pin)
        {
            if (pin == null) return false;

            if (pin.Length != MaxPinLength) return false;

            var chars = pin.Length - 1;
            // Folds the first five digits into a value from 0 to 7 by XOR and masking to three
            // bits, and the last digit must equal that value. For 12345: 0^1=1, 1^2=3, 3^3=0,
            // 0^4=4, 4^5=1, so 123451 passes and 123450 fails. A last digit of 8 or 9 can never
            // match.
            var sum = System.Linq.Enumerable.Range(0, chars).Select(idx => int.Parse(pin.Substring(idx, 1))).
                Aggregate(0, (prod, next) => (prod ^ next) & 0x07);

            if (sum != int.Parse(pin.Substring(pin.Length - 1, 1))) return false;

            return true;
        }

        private async void StartScan()
        {
            try
            {
                var startupBundle = new ConferenceStartupBundle().AsScan();

                _logger.Info("Scan successfull");

                // The scan page path and the brand name are put into the QR code template to form
                // the conference address.
                var uri = new Uri(Strings.QrCodeDefault.Replace("{CONFERENCE_ID}", Configuration.BaseConferenceScanPageURLPath).Replace("{BRAND}", Configuration.BrandName));
                await OpenConferenceByUri(uri, startupBundle);
            }
            catch (Exception ex)
            {
                // Any exception from building the address or opening the conference ends in the
                // same network error alert.
                _logger.Debug(ex.Message);
                _alertService.Show(Strings.Error, Strings.Error_Preview_Network);
            }
        }

        private async void OpenByPin()
        {
            // A PIN whose check digit does not match is rejected locally, before any request is
            // sent.
            if (!IsPinCodeValid(PinCode))
            {
                PinCodeErrorMessage = Strings.Error_Preview_PinCode_Invalid;
                OpeningStage = OpenConferenceStage.Idle;
                return;
            }

            OpeningStage = OpenConferenceStage.Opening;

            var query = new PreviewByPinCodeProvider(Services.ServerConfig.ServerSettings.DefaultSettings.ApiUri, PinCode);

            try
            {
                // The server names the conference of the PIN, which is then opened by its address.
                var startupBundle = (await query.GetAsync()).AsQrCode();
                await OpenConferenceByUri(new Uri(Strings.QrCodeDefault.Replace("{CONFERENCE_ID}", startupBundle.ConferenceId.ToString()).Replace("{BRAND}", Configuration.BrandName)), startupBundle);
                _logger.Info("Opening by pin successfull");
            }
            catch (Exception)
            {
                // Every exception that reaches this point, network errors included, is shown as
                // conference not found.
                PinCodeErrorMessage = Strings.Error_Preview_ConferenceNotFound;
            }

            // Reached after both success and failure, so the stage returns to Idle and scanning is
            // allowed again.
            OpeningStage = OpenConferenceStage.Idle;
        }

        private async Task OpenConferenceByUri(Uri uri, ConferenceStartupBundle startupBundle)
        {
            _logger.Verbose("Open conference from: {0}", uri);

            var dto = await _conferenceService.GetConferenceAsync(uri.AbsoluteUri).ConfigureAwait(false);

            // Saved before opening, so the description is known even if the open later fails.
            startupBundle.ConferenceId = dto.Id;
            _conferenceAccessor.PutConferenceDescription(dto, isConferencePrepublished: startupBundle.IsPreview == true);

            try
            {
                await _openHelper.OpenConference(startupBundle, dto, forceUpdate: false, cancellation: System.Threading.CancellationToken.None).ConfigureAwait(false);

                // For conferences with networking, a user who is not logged in for this conference
                // id goes to the networking login start first; all other cases go straight to the
                // main menu.
                if (_componentManager.IsFeatureEnabled("Networking") 
                    && !Mvx.Resolve<ILoginService>().IsLoggedIn(startupBundle.ConferenceId))
                {
                    ShowViewModel<NetworkingNativeLoginStartViewModel>();
                }
                else
                {
                    ShowViewModel<MainMenuViewModel>();
                }
            }
            catch (WebException ex)
            {
                // Only a WebException from opening is handled here. Other exceptions, and any from
                // fetching the description, reach the caller.
                _logger.Warning(ex.Message);
                _alertService.Show(Strings.Error, Strings.Error_Preview_Network);
            }
        }

        /// <summary>
        /// Tries the stored preview link first. On any failure, it retries with the common
        /// preview URI, and an alert is shown only if that also fails.
        /// </summary>
        private async void OpenRecentConference()
        {
            // Read once, so the first try and the retry both use the same stored conference.
            var lastOpened = LastOpenedConference;

            try
            {
                await OpenConferenceByUri(new Uri(lastOpened.PreviewLink), new ConferenceStartupBundle().AsRecentlyOpened());
                // The update check starts only after a successful open.
                CheckForUpdates();
            }
            catch (Exception ex)
            {
                Action<Exception> OpenConfByAlternativeUrl = async (error) =>
                {
                    try
                    {
                        await OpenConferenceByUri(new Uri(lastOpened.CommonPreviewUri),
                                                  new ConferenceStartupBundle().AsRecentlyOpened());
                        CheckForUpdates();
                    }
                    catch (Exception)
                    {
                        _logger.Warning(error.Message);
                        _alertService.Show(Strings.Warning_Template, Strings.Error_Preview_Network);
                    }
                };

                // The retry runs as an async lambda that is not awaited, so the warning below is
                // logged right away and the retry handles its own errors.
                OpenConfByAlternativeUrl(ex);

                _logger.Warning(ex.Message);
            }
        }
    }
}
