/*
 * Tracks which user is signed in to each conference and announces sign-in, sign-out and
 * cancellation through events. Both Authorize overloads go through AuthorizeInternal. It stores a
 * UserInfo for the conference, raises AuthorizationComplete, writes false for the start-from-login
 * preference and reports the login type to analytics. The pincode overload also registers the push
 * tag "user-" plus the pincode, and Logout removes that tag. Logout also clears meetings when a
 * conference is open, stores null for the user and raises LoggedOut. IsLoggedIn is true only while
 * a UserInfo is stored for the conference id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Text;
using Events.Analytics;
using Events.Conference;
using Events.DAL;
using Events.DAL.Accessors;
using Events.IOC;
using Events.PlatformBridge;
using Events.Utils;

namespace Events.Services.Login
{
    /// <summary>
    /// One instance is shared, so a screen that subscribes to its events hears the sign-up done on
    /// another screen. DeviceId is stored in preferences.
    /// </summary>
    [Implementation(Scope = Scope.Singleton, Lazy = true)]
    internal sealed class LoginService : ILoginService
    {
        /// <summary>
        /// Maps each login type to its analytics label; a type that is not in the table is reported
        /// as "Unknown".
        /// </summary>
        private static readonly IReadOnlyDictionary<LoginType, string> _analiticsTrackNameByLoginType =
            new ReadOnlyDictionary<LoginType, string>(new Dictionary<LoginType, string>
            {
                {LoginType.ByName, "By Name"},
                {LoginType.Vkontakte, "By VK"},
                {LoginType.Google, "By Google"},
                {LoginType.Facebook, "By Facebook"},
                {LoginType.JavascriptSDK, "By JavascriptSDK"}
            });


        private readonly IPreferences _preferences;

        private readonly IAnalyticsService _analiticsService;

        private readonly IPushNotificationService _pushService;

        private readonly IMeetingAccessor _meetingAccessor;

        private readonly Logging.ILogger _logger;

        private readonly IUsersAccessor _users;

        private readonly IConferenceManager _conferenceManager;


        private string _deviceId;


        public LoginService(
            IPreferences preferences, 
            IAnalyticsService analiticsService,
            IConferenceManager conferenceManager, 
            IPushNotificationService pushService, 
            IMeetingAccessor meetingAccessor,
            Logging.ILogger logger,
            ISQLiteConnectionProvider connectionProvider)
        {
            _preferences = preferences;
            _analiticsService = analiticsService;
            _pushService = pushService;
            _meetingAccessor = meetingAccessor;
            _logger = logger;

            // The user store is built here from the connection provider rather than injected. It
            // is read and written through its indexer, keyed by conference id.
            _users = new UserInfoAccessorSQLite(connectionProvider);
            
            _conferenceManager = conferenceManager;
        }


        //% [begin] ILoginService impl

        public event EventHandler AuthorizationComplete;

        public event EventHandler LoggedOut;

        public event EventHandler AuthCancelled;


        public IDisposable AuthorizationCompleteSubscribe(EventHandler handler)
        {
            // Hands Subscribe one lambda that adds the handler to AuthorizationComplete and one
            // that removes it, and returns the IDisposable that Subscribe gives back.
            return handler.Subscribe(h => AuthorizationComplete += h, h => AuthorizationComplete -= h);
        }


        /// <summary>
        /// As async void, this method cannot be awaited. The user is saved and
        /// AuthorizationComplete is raised before the push tag is added, and only
        /// OperationFailedException from AddTag is caught here.
        /// </summary>
        public async void Authorize(string userName, string pincode, int conferenceId)
        {
            // A login with a pincode is recorded as JavascriptSDK with Full permissions.
            AuthorizeInternal(userName, pincode, 
                conferenceId, LoginType.JavascriptSDK, UserPermissions.Full);

            // A null pincode throws here, after the user has already been saved and the event
            // raised.
            var tag = CreateUserTag(pincode);

            try
            {
                await _pushService.AddTag(tag).ConfigureAwait(false);
            }
            catch (OperationFailedException error)
            {
                _logger.Error("Failed to register on user tag with error: {0}", error.Message);
            }
        }

        public void Authorize(string userName, int conferenceId, LoginType loginType)
        {
            // These logins store no pincode and get Initial permissions, so no push tag is added.
            AuthorizeInternal(userName, null, conferenceId, loginType, UserPermissions.Initial);
        }

        public async void Logout(int conferenceId)
        {
            var userInfo = UserInfo(conferenceId);
            // If no user is stored for the conference, nothing happens and LoggedOut is not
            // raised.
            if (userInfo != null)
            { 
                // A user without a pincode has no tag to remove. Any failure to remove the tag is
                // logged, and logout goes on.
                var userTag = userInfo.Pincode != null ? CreateUserTag(userInfo.Pincode) : null;
                if (!string.IsNullOrEmpty(userTag))
                {
                    try
                    {
                        await _pushService.RemoveTag(userTag).ConfigureAwait(false);
                    }
                    catch (Exception error)
                    {
                        _logger.Error("Push unregister failed with error: {0}", error.Message);
                    }
                }

                if (_conferenceManager.IsConferenceOpened)
                {
                    _meetingAccessor.Clear();
                }

                // Stores null for this conference, which is the value IsLoggedIn treats as signed
                // out.
                SaveUserInfo(conferenceId, null);

                _analiticsService.TrackSignOutConfirmedEvent();

                // Copying the delegate to a local first means a handler removed on another thread
                // cannot turn the field null between the check and the call.
                var loggedOut = LoggedOut;
                loggedOut?.Invoke(this, EventArgs.Empty);
            }
        }

        public void CancelAuth()
        {
            var authCancelled = AuthCancelled;
            authCancelled?.Invoke(this, EventArgs.Empty);
        }

        public IUserInfo UserInfo(int conferenceId)
        {
            return _users[conferenceId];
        }

        public string DeviceId
        {
            get
            {
                // The id is read from preferences once and then kept in the field. If no id is
                // stored, a new GUID is created and saved, so later reads of the preference return
                // the same value.
                if (_deviceId == null)
                {
                    _deviceId = (string)_preferences.GetPreference("AuthService#deviceId");
                    if (_deviceId == null)
                    {
                        _deviceId = Guid.NewGuid().ToString();
                        _preferences.PutPreference("AuthService#deviceId", _deviceId);
                    }
                }
                return _deviceId;
            }
        }

        public bool IsLoggedIn(int conferenceId)
        {
            return UserInfo(conferenceId) != null;
        }

        //% [end]


        private static string CreateUserTag(string pincode)
        {
            if (pincode == null)
            {
                throw new ArgumentNullException("Cannot create user tag from NULL pincode");
            }

            // Example: the pincode "1234" gives the tag "user-1234".
            return new StringBuilder("user-").Append(pincode).ToString();
        }

        private void SaveUserInfo(int conferenceId, IUserInfo userInfo)
        {
            _users[conferenceId] = userInfo;
        }

        private void AuthorizeInternal(
            string userName, 
            string pincode, 
            int conferenceId, 
            LoginType type, 
            UserPermissions permissions)
        {
            // Replaces any user already stored for this conference.
            SaveUserInfo(conferenceId, new UserInfo(userName, pincode, type, permissions));

            // Handlers run synchronously, before the preference write and the analytics call.
            var authorizationComplete = AuthorizationComplete;
            if (authorizationComplete != null)
            {
                authorizationComplete.Invoke(this, EventArgs.Empty);
            }


            string loginTypeName;
            if (!_analiticsTrackNameByLoginType.TryGetValue(type, out loginTypeName))
            {
                loginTypeName = "Unknown";
            }

            var conference = Conference.Conference.GetById(conferenceId);
            string startFromLoginKey = "appstart#shouldStartFromLogin";
            // Writes false under this key in the conference's own preference store, not in the
            // app-wide preferences used for DeviceId.
            conference.PreferencesStore.PutPreference(startFromLoginKey, false);

            _analiticsService.TrackAuthcompletedEvent(loginTypeName);
        }
    }
}
