/*
 * Initializes the Xamarin Insights crash reporter inside a background IntentService. The static
 * Initialize posts an intent that carries the API key. OnHandleIntent acts only on that action.
 * InitializeCrashreporter skips the call when Insights is already initialized, so repeated
 * requests change nothing.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Xamarin;

namespace Events.Android.Services
{
    [Service(Exported = false)]
    internal sealed class XamarinInsightsInitializationService : IntentService
    {
        private const string LogTag = "XamarinInsightsInitializationService";

        protected override void OnHandleIntent(Intent intent)
        {
            // Equals on the constant returns false for a null intent or a null action, so neither
            // is handled.
            if (Actions.Initialize.Equals(intent?.Action))
                InitializeCrashreporter(intent.GetStringExtra(Extras.ApiKey));
        }

        private void InitializeCrashreporter(string apiKey)
        {
            Log.Info(LogTag, "Initializing crash reporter");
            if (!Insights.IsInitialized)
            {
                // The service itself is passed as the Android context.
                Insights.Initialize(apiKey, this);
                Log.Info(LogTag, "Successfully initialized");
            }
            else
            {
                Log.Info(LogTag, "Already initialized, skipping");
            }
        }

        public static void Initialize(Context context, string apiKey)
        {
            using (var intent = new Intent(context, typeof(XamarinInsightsInitializationService))
                .SetAction(Actions.Initialize)
                .PutExtra(Extras.ApiKey, apiKey))
                context.StartService(intent);
        }

        private static class Actions
        {
            public const string Initialize = "Events.Android.Services.XamarinInsightsInitializationService#Initialize";
        }

        private static class Extras
        {
            public const string ApiKey = "Events.Android.Services.XamarinInsightsInitializationService#X-Api-Key";
        }
    }
}
