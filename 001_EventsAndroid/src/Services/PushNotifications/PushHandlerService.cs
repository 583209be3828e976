/*
 * A PushSharp push service that handles registration and message callbacks. On registration it
 * stores the token and registers the bundled tags followed by the custom notification tags. On a
 * message it shows a web notification when a url extra is present and a simple notification
 * otherwise. An instance-ID reset command is only logged. Errors are logged, and recoverable ones
 * are handed to the base class to decide on a retry.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Events.Android.Services.Notifications;
using Events.Android.Services.Notifications.Entities;
using Events.Logging;
using Events.PlatformBridge;
using Events.Services;
using Events.Utils;
using PushSharp.Client;

namespace Events.Android.Services.PushNotifications
{
    [Service]
    public class PushHandlerService : PushHandlerServiceBase
    {
        private static readonly ILogger _logger = LoggerFactory.Create<PushHandlerService>();
        /// <summary>
        /// Its values become notification ids. The seed is the current millisecond, so there are
        /// only 1000 possible seeds.
        /// </summary>
        private static readonly Random _random = new Random(DateTime.UtcNow.Millisecond);

        private const string KeyAlert = "alert";
        private const string KeyInApp = "inAppMessage";
        private const string KeyUrl = "url";

        /// <summary>
        /// new hides the base class member of the same name.
        /// </summary>
        public new const string ActionRemoteNotification = "events.android.services.pushNotifications.PushHandlerService.ACTION_REMOTE_NOTIFICATION";

        public PushHandlerService()
            : base(PushHandlerBroadcastReceiver.SENDER_IDS)
        {
        }

        protected override void OnRegistered(Context context, string registrationId)
        {
            _logger.Info("Registered. registrationId={0}", registrationId);

            IPushNotificationService pushNotificationService;
            INotificationSettingsManager notificationSettingsManager;
            IPreferences preferences;
            // All three services must resolve; if any does not, the token is not stored and no
            // tags are registered.
            if (MvxUtils.SafeTryResolve(out pushNotificationService) &&
                MvxUtils.SafeTryResolve(out notificationSettingsManager) &&
                MvxUtils.SafeTryResolve(out preferences))
            {
                pushNotificationService.SetToken(registrationId);

                var tagsList = notificationSettingsManager.BundledNotificationTags.ToList();
                var customTagsList = notificationSettingsManager.CustomNotificationTags.ToList();

                // Custom tags are appended after the bundled ones; for example, bundled [a, b]
                // with custom [c] registers [a, b, c].
                if (customTagsList.Count > 0)
                {
                    tagsList.AddRange(customTagsList);
                }

                pushNotificationService.RegisterTags(tagsList);
            }
        }

        protected override void OnUnRegistered(Context context, string registrationId)
        {
            _logger.Info("Unregistered. registrationId={0}", registrationId);
        }

        protected override void OnMessage(Context context, Intent intent)
        {
            if (intent?.Extras != null)
            {
                // A RST_FULL command from google.com/iid is an instance-ID reset message, and it
                // is logged instead of being shown as a notification.
                if (intent.Extras.GetString("CMD", string.Empty).Equals("RST_FULL")
                    && intent.Extras.GetString("from", string.Empty).Equals("google.com/iid"))
                {
                    _logger.Verbose("OnMessage: CMD=RST_FULL");
                }
                else
                {
                    _logger.Verbose("PUSH: Message received");

                    var description = intent.GetStringExtra(KeyInApp);
                    var title = intent.GetStringExtra(KeyAlert);
                    var url = intent.GetStringExtra(KeyUrl);

                    _logger.Verbose("description={0}, title={1}, url={2}", description, title, url);

                    // A non-empty url wins, and the inAppMessage description is dropped in that
                    // case.
                    if (!string.IsNullOrEmpty(url))
                    {
                        ProcessWebNotification(title, url);
                    }
                    else
                    {
                        ProcessNotification(title, description);
                    }
                }
            }
        }

        protected override bool OnRecoverableError(Context context, string errorId)
        {
            _logger.Warning("PUSH Error: {0}", errorId);
            // The base class's return value decides whether a retry happens.
            return base.OnRecoverableError(context, errorId);
        }

        protected override void OnError(Context context, string errorId)
        {
            _logger.Error("PUSH Error: {0}", errorId);
        }

        private void ProcessWebNotification(string title, string url)
        {
            var notification = new WebNotification
            {
                Id = _random.Next(),
                Title = title,
                Url = url
            };

            ShowNotificationService.ShowNotification(BaseContext, notification, NotificationKind.Web);
        }

        private void ProcessNotification(string title, string description)
        {
            var notification = new Notifications.Notification
            {
                Id = _random.Next(),
                Title = title,
                Message = description
            };

            ShowNotificationService.ShowNotification(BaseContext, notification, NotificationKind.Simple);
        }
    }
}
