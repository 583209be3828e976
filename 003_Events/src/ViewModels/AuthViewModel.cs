/*
 * View model for the sign-up screen. The user either signs up by name, which needs a trimmed name
 * of 3 to 30 characters, or through one of the social auth services, which are offered unless the
 * app runs as a Preview build. Either path authorizes through the login service against the
 * current conference and then returns to the previous view. The typed name survives state save and
 * restore, and leaving by back cancels any pending authorization.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.AppSettings;
using Events.Conference;
using Events.Logging;
using Events.Net.Reachability;
using Events.PlatformBridge;
using Events.Services;
using Events.Services.Authentication;
using Events.Services.Login;

namespace Events.ViewModels
{
    /// <summary>
    /// Represents registration screen ViewModel
    /// </summary>
    public sealed class AuthViewModel : BaseConferenceViewModel
    {
        #region State keys
        /// <summary>
        /// Bundle key under which the typed user name is saved and restored.
        /// </summary>
        private const string kUserNameKey = "kUserNameKey";
        #endregion

        #region Fields & Properties

        private const int _usernameMaxLength = 30;

        private readonly ILoginService _loginService;
        private readonly INetworkReachability _networkReachability;
        private readonly IConnectionGuard _connectionGuard;
        private readonly IAlertService _alertService;
        private readonly ILogger _logger;
        private readonly IAppSettings _appSettings;
        private readonly IConference _currentConference;

        string _userName;

        /// <summary>
        /// Created lazily by SignUpCommand and kept so the UserName setter can refresh its
        /// CanExecute; null until the command is first read.
        /// </summary>
        MvxCommand _canSignUpCommand;

        #endregion

        #region Constructor

        public AuthViewModel(ILoginService loginService, IConference conference,
                             INetworkReachability networkReachability, IConnectionGuard connectionGuard,
                             IAlertService alertService, ILogger logger, IAppSettings appSetting)
        {
            _loginService = loginService;
            _currentConference = conference;
            _networkReachability = networkReachability;
            _connectionGuard = connectionGuard;
            _alertService = alertService;
            _logger = logger;
            _appSettings = appSetting;
        }

        #endregion

        #region Properties

        public override string Title
        {
            get
            {
                return Strings.Title_signup;
            }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                // Cuts to 30 characters before trimming, so the stored name can be shorter than
                // 30; for example "  ab " becomes "ab", which is too short to sign up.
                value = value == null ? null :
                    value.Substring(0, Math.Min(value.Length, _usernameMaxLength)).Trim();

                if (_userName == value)
                {
                    return;
                }

                _userName = value;

                RaisePropertyChanged(() => UserName);
                // CanSignUp and the sign-up command depend on UserName, so they must be
                // re-notified whenever the name changes.
                RaisePropertyChanged(() => CanSignUp);
                if (_canSignUpCommand != null)
                    _canSignUpCommand.RaiseCanExecuteChanged();
            }
        }


        public bool CanSignUp
        {
            get
            {
                // At least 3 characters after the setter's truncation and trim.
                return UserName != null && UserName.Length >= 3;
            }
        }

        public ICommand SignUpCommand
        {
            get
            {
                return _canSignUpCommand ??
                    (_canSignUpCommand = new MvxCommand(SignUp, () => CanSignUp));
            }
        }

        public bool SocialLinksEnabled
        {
            get
            {
                return !(_appSettings.ApplicationKind == ApplicationKind.Preview);
            }
        }

        public ICommand SignUpGPCommand
        {
            get
            {
                // A new command is built on each read; the async sign-in task is not awaited by
                // the command, so its errors are handled inside SingUpToAuthService.
                return new MvxCommand(
                    () => SingUpToAuthService(Mvx.Resolve<IGooglePlusAuthService>()),
                    () => SocialLinksEnabled);
            }
        }

        public ICommand SignUpFacebookCommand
        {
            get
            {
                return new MvxCommand(
                    () => SingUpToAuthService(Mvx.Resolve<IFacebookAuthService>()),
                    () => SocialLinksEnabled);
            }
        }

        public ICommand SignUpVKCommand
        {
            get
            {
                // VK passes a 300 ms pause between authorizing and navigating back.
                return new MvxCommand(
                    () => SingUpToAuthService(Mvx.Resolve<IVKAuthService>(), 300),
                    () => SocialLinksEnabled);
            }
        }

        public ICommand SignUpTwitterCommand
        {
            get
            {
                return new MvxCommand(
                    () => SingUpToAuthService(Mvx.Resolve<ITwitterAuthService>()),
                    () => SocialLinksEnabled);
            }
        }

        public string CurrentConferenceColor
        {
            get
            {
                return _currentConference.Settings.ConferenceColor;
            }
        }

        #endregion

        #region Commands

        void SignUp()
        {
            // Only reachable while CanSignUp holds, because the command's CanExecute checks it.
            _loginService.Authorize(UserName, _currentConference.Id, LoginType.ByName);
            ShowPreviousView();
        }
        
        #endregion

        private async Task SingUpToAuthService(IAuthService service, int delayAfterLoginMilliseconds = 0)
        {
            try
            {
                // Services that ask for a connection check stop with an alert and a log entry when
                // the internet is not reachable, before any sign-in attempt.
                if (service.CheckInternetConnection && _networkReachability.InternetConnectionStatus != NetworkStatus.Reachable)
                {
                    _connectionGuard.ShowInternetUnreachableAlert();
                    _logger.Error("Failed to sign to {0}: internet unreachable", service.GetType().Name);
                    return;
                }

                // ConfigureAwait(false) lets the rest run off the UI thread, which is why
                // navigation below is marshalled back with InvokeOnMainThread.
                var user = await service
                    .SignInAsync()
                    .ConfigureAwait(false);

                // With a null user the screen stays open and no alert is shown.
                if (user != null)
                {
                    // The display name is first and last name joined by a space, and the service's
                    // own login type is recorded.
                    _loginService.Authorize(user.FirstName + " " + user.LastName, _currentConference.Id, service.LoginType);
                    await Task.Delay(delayAfterLoginMilliseconds); // достаточно для сохранения юзера

                    InvokeOnMainThread(ShowPreviousView);
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to sign to {0}: {1}", service.GetType().Name, ex);
                // Any failure, including in Authorize or navigation, is logged, and the service's
                // ErrorAlert is shown only if it provides one.
                var alert = service.ErrorAlert;
                if (alert != null)
                {
                    _alertService.Show(alert.Title, alert.Message);
                }
            }
        }

        #region Events overrides

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // Nothing is stored for a null name, so a restore leaves the name unset.
            if (UserName != null)
            {
                bundle.Data.Add(kUserNameKey, UserName);
            }
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);

            if (state != null && state.Data != null &&
                state.Data.Any() && state.Data.ContainsKey(kUserNameKey))
            {
                // Goes through the setter, so the length rules and change notifications apply to
                // the restored value.
                UserName = state.Data[kUserNameKey];
            }
        }

        protected override void OnBackPressed()
        {
            // Pending authorization is cancelled before the base navigation runs; the hardware
            // back button below does the same.
            _loginService.CancelAuth();
            base.OnBackPressed();
        }

     	public override bool HandleBackButtonPress()
        {
            _loginService.CancelAuth();
            return base.HandleBackButtonPress();
        }
        #endregion
    }
}
