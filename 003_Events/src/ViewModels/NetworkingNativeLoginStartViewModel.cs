/*
 * Backs the networking login start screen for the open conference. InitFromBundle reads the
 * navigation parameters: the requested action, a PIN, a meeting value and whether the app was
 * started before. Action turns the action text into an enum, and NavigationUrl picks the web
 * address from it. LoginIfNeeded opens the login web view at once for the autologin and
 * meeting-status actions, while LoginCommand and SkipCommand let the user choose. Both the login
 * and the skip path clear the stored flag that asks for the app to start from login.
 */
using System;
using Cirrious.MvvmCross.ViewModels;
using Events.Components;
using Cirrious.CrossCore;
using System.Windows.Input;
using Events.Conference;

namespace Events.ViewModels
{
    public class NetworkingNativeLoginStartViewModel : BaseConferenceViewModel
    {
        private const string kStartAction = "start";
        private const string kAutologinAction = "autologin";
        private const string kMeetingStatusAction = "meetingstatus";

        private readonly IConference _conference;
        private string _action;
        private string _pin;
        private string _meetingId;
        private bool _appWasStartedPreviously;
        
        public NetworkingNativeLoginStartViewModel(IConference conference)
        {
            _conference = conference;
        }

        public string ConferenceTitle
        {
            get { return _conference.Settings.Title; }
        }

        string NavigationUrl
        {
            get
            {
                string url = null;
                int meetingId;

                // Autologin needs a PIN that is not blank. With action "autologin" and PIN "  ",
                // the plain login address is used instead.
                if (Action == NetworkingLoginAction.Autologin && !string.IsNullOrWhiteSpace(_pin))
                {
                    url = Components.NetworkingComponent.UriComposer.StartupAutologin(_conference, _pin).AbsoluteUri;
                }
                else if (Action == NetworkingLoginAction.MeetingStatus && !string.IsNullOrWhiteSpace(_pin) && !string.IsNullOrWhiteSpace(_meetingId) && int.TryParse(_meetingId, out meetingId))
                {
                    // A meeting value that is not a whole number, for example "12a", falls back to
                    // the plain login page.
                    url = Components.NetworkingComponent.UriComposer.NotificationMeetingStatus(_conference, _pin, meetingId).AbsoluteUri;
                }
                else
                {
                    url = Components.NetworkingComponent.UriComposer.StartupLogin(_conference).AbsoluteUri;
                }

                return url;
            }
        }

        public NetworkingLoginAction Action
        {
            get
            {
                // Matches are exact and case-sensitive, so "Autologin" or a missing action (null)
                // gives Undefined.
                switch (_action)
                {
                case kStartAction:
                    return NetworkingLoginAction.Start;
                case kAutologinAction:
                    return NetworkingLoginAction.Autologin;
                case kMeetingStatusAction:
                    return NetworkingLoginAction.MeetingStatus;
                default:
                    return NetworkingLoginAction.Undefined;
                }
            }
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);

            string str;
            bool appStarted;

            // appStarted counts only when it is present and bool.TryParse reads it as true. "True"
            // or "true" set it, while a missing key, "1" or "yes" leave it false.
            _appWasStartedPreviously = parameters.Data.TryGetValue("appStarted", out str) && bool.TryParse(str, out appStarted) && appStarted;

            if (parameters.Data != null)
            {
                string actionString;
                // Each field is overwritten only when its key is present, so absent keys keep
                // their earlier values.
                if (parameters.Data.TryGetValue("action", out actionString))
                {
                    _action = actionString;
                }
                
                string pin;
                if (parameters.Data.TryGetValue("pin", out pin))
                {
                    _pin = pin;
                }
                
                string meetingIdString;
                if (parameters.Data.TryGetValue("meeting", out meetingIdString))
                {
                    _meetingId = meetingIdString;
                }
            }
        }

        #region Commands

        MvxCommand _loginCommand;
        public ICommand LoginCommand
        {
            get
            {
                // Commands are created on the first read and reused afterwards, so bindings get
                // the same instance each time.
                _loginCommand = _loginCommand ?? new MvxCommand(Login);
                return _loginCommand;
            }
        }
        
        MvxCommand _skipCommand;
        public ICommand SkipCommand
        {
            get
            {
                _skipCommand = _skipCommand ?? new MvxCommand(ShowMenu);
                return _skipCommand;
            }
        }

        #endregion

        public void LoginIfNeeded()
        {
            // Start and Undefined do nothing here and wait for the user to press LoginCommand or
            // SkipCommand.
            if (Action == NetworkingLoginAction.Autologin || Action == NetworkingLoginAction.MeetingStatus)
            {
                Login();
            }
        }

        void Login()
        {
            _conference.PreferencesStore.PutPreference("appstart#shouldStartFromLogin", false);
            // NavigationUrl is read at this moment, so it uses the action, PIN and meeting value
            // loaded by InitFromBundle. The right-hand button appears only when the app was
            // started before.
            var parameters = UniversalWebViewModel.CreateViewModelParametersBundle(NavigationUrl, 
                                                                                    string.Empty,
                                                                                    Strings.Title_firstLogin,
                                                                                    Components.Impl.WebViewBackAction.Back,
                                                                                    showRightButton: _appWasStartedPreviously);
            ShowViewModel<NetworkingLoginViewModel>(parameters);
        }

        public override void ShowMenu()
        {
            _conference.PreferencesStore.PutPreference("appstart#shouldStartFromLogin", false);
            base.ShowMenu();
        }
    }
}
