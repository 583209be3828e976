/*
 * Runs Google Analytics calls inside a background IntentService, so callers only post intents. The
 * static Initialize, Set and Send helpers each start the service with an action and its extras,
 * and OnHandleIntent dispatches on that action. Initialize only stores the tracking id in private
 * shared preferences. The Tracker property builds the tracker lazily on the first Set or Send. The
 * IntentService handles intents one at a time in arrival order and the id is committed
 * synchronously, so an Initialize posted before a Send is visible to it.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Gms.Analytics;
using Android.Util;
using Events.Android.Analytics;
using Events.Android.Misc.Parcelable;
using Events.Logging;

namespace Events.Android.Services
{
    [Service(Exported = false)]
    internal sealed class GoogleAnalyticsService : IntentService
    {
        private const string LogTag = "GoogleAnalyticsService";
        private const string PrivatePreferences = "ga";
        private const string AnalyticsIdKey = "events.android.GoogleAnalyticsService#analyticsId";

        /// <summary>
        /// Stays null until InitializeInternal succeeds.
        /// </summary>
        private Tracker _tracker;

        private Tracker Tracker
        {
            get
            {
                // If no id is stored yet, InitializeInternal leaves _tracker null and the next
                // access tries again.
                if (_tracker == null)
                    InitializeInternal();

                return _tracker;
            }
        }
		
        protected override void OnHandleIntent(Intent intent)
        {
            // Null intents, intents without an action and unknown actions are all ignored.
            if (intent?.Action != null)
            {
                Log.Verbose(LogTag, "Handling intent with action: {0}", intent.Action);
                switch (intent.Action)
                {
                    case Actions.Initialize:
                        Initialize(intent.GetStringExtra(Extras.AnalyticsId));
                        break;

                    case Actions.SetTracker:
                        SetTracker(
                            intent.GetStringExtra(Extras.SetKey),
                            intent.GetStringExtra(Extras.SetValue));
                        break;

                    case Actions.Send:
                        // The extra is read back as the ParcelableDictionary that the static Send
                        // put there.
                        var data = (ParcelableDictionary)intent.GetParcelableExtra(Extras.SendData);
                        Send(data);
                        break;
                }
            }
        }

        private void Initialize(string analyticsId)
        {
            using (var preferences = GetSharedPreferences(PrivatePreferences, FileCreationMode.Private))
            using (var editor = preferences.Edit())
            {
                // Commit writes synchronously, so the id is stored before the next queued intent
                // runs.
                editor
                    .PutString(AnalyticsIdKey, analyticsId)
                    .Commit();
            }
        }

        private void InitializeInternal()
        {
            Log.Debug(LogTag, "GoogleAnalytics: Initializing");
            string analyticsId;
            using (var preferences = GetSharedPreferences(PrivatePreferences, FileCreationMode.Private))
            {
                // A missing id comes back as the default value and fails the check below.
                analyticsId = preferences.GetString(AnalyticsIdKey, string.Empty);
            }

            if (string.IsNullOrEmpty(analyticsId))
            {
                Log.Error(LogTag, "Analytics id not set");
                return;
            }
            
            using (var googleAnalytics = GoogleAnalytics.GetInstance(this))
            {
                _tracker = googleAnalytics.NewTracker(analyticsId);
                // Advertising-id collection, automatic activity tracking and exception reporting
                // are switched off, so only explicit Set and Send calls feed the tracker.
                _tracker.EnableAdvertisingIdCollection(false);
                _tracker.EnableAutoActivityTracking(false);
                // Queued hits are dispatched every 5 seconds.
                googleAnalytics.SetLocalDispatchPeriod(5);
                _tracker.EnableExceptionReporting(false);
                // Debug builds run in dry-run mode, so hits are built but not sent.
                googleAnalytics.SetDryRun(AppEnvironment.Build == AppSettings.Configuration.BuildConfiguration.Debug);
                // Routes the analytics library's own log output through the app's logging.
                googleAnalytics.Logger = new AndroidGoogleAnalyticsLogger(LoggerFactory.Create("GoogleAnalytics"));
            }

            Log.Debug(LogTag, "GoogleAnalytics: Successfully initialized");
        }

        private void SetTracker(string key, string value)
        {
            Tracker.Set(key, value);
        }

        private void Send(IDictionary<string, string> data)
        {
            Tracker.Send(data);
        }

        /// <summary>
        /// Stores the id through the service. Call this before Set or Send so the tracker can be
        /// created.
        /// </summary>
        public static void Initialize(Context context, string analyticsId)
        {
            using (var intent = new Intent(context, typeof(GoogleAnalyticsService))
                .SetAction(Actions.Initialize)
                .PutExtra(Extras.AnalyticsId, analyticsId))
                context.StartService(intent);
        }

        public static void Set(Context context, string key, string value)
        {
            using (var intent = new Intent(context, typeof(GoogleAnalyticsService))
                .SetAction(Actions.SetTracker)
                .PutExtra(Extras.SetKey, key)
                .PutExtra(Extras.SetValue, value))
                context.StartService(intent);
        }

        public static void Send(Context context, IDictionary<string, string> data)
        {
            // The dictionary is wrapped in ParcelableDictionary because an intent extra must be
            // parcelable.
            using (var intent = new Intent(context, typeof(GoogleAnalyticsService))
                .SetAction(Actions.Send)
                .PutExtra(Extras.SendData, new ParcelableDictionary(data)))
                context.StartService(intent);
        }
        
        /// <summary>
        /// Action and extra names are prefixed with the service name to keep them distinct from
        /// other intents.
        /// </summary>
        private static class Actions
        {
            public const string Initialize = "events.android.GoogleAnalyticsService#ACTION_initialize";
            public const string SetTracker = "events.android.GoogleAnalyticsService#ACTION_setTracker";
            public const string Send = "events.android.GoogleAnalyticsService#ACTION_send";
        }

        private static class Extras
        {
            public const string AnalyticsId = "events.android.GoogleAnalyticsService#EXTRA_initialize_analyticsId";
            public const string SetKey = "events.android.GoogleAnalyticsService#EXTRA_setTracker_key";
            public const string SetValue = "events.android.GoogleAnalyticsService#EXTRA_setTracker_value";
            public const string SendData = "events.android.GoogleAnalyticsService#EXTRA_send_data";
        }
    }
}
