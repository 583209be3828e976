/*
 * Connects the shared Insights crash reporter to the Xamarin Insights library on Android.
 * Initialization passes the application context from the MvvmCross globals. Identifying and
 * un-identifying a user are each logged and then sent to Insights.Identify. IsInitialized reports
 * the library's own flag.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Cirrious.CrossCore.Droid;
using Events.AppSettings;
using Events.IOC;
using Events.Logging;
using Events.Android.Services;
using Xamarin;

namespace Events.Android
{
    [Implementation(Lazy = true, Scope = Scope.Application)]
    public class AndroidInsightsCrashReporter : InsightsCrashReporter
    {
        private readonly IMvxAndroidGlobals _androidGlobals;

        public AndroidInsightsCrashReporter(ILogger log, IAppSettings appSettings, IMvxAndroidGlobals androidGlobals) : base(log, appSettings)
        {
            _androidGlobals = androidGlobals;
        }

        protected override void InitializeInsights(string apiKey)
        {
            XamarinInsightsInitializationService.Initialize(this._androidGlobals.ApplicationContext, apiKey);
        }

        protected override void RegisterInsightsUser(string userID, IDictionary<string, string> table)
        {
            // The table is flattened for the log, e.g. {a=1; b=2}, or written as <null> when
            // absent.
            this._log.Info("Identify Xamarin Insight User: User Id = {0} table = {1}", userID,
                table == null ? "<null>"
                    : "{" + string.Join("; ", table.Select(x => x.Key + "=" + x.Value).ToArray()) + "}");

            Insights.Identify(userID, table);
        }

        protected override void UnRegisterInsightsUser()
        {
            this._log.Info("Disidentify Xamarin Insight User");
            // Un-registering is done by identifying as a fixed guest identifier with no table.
            Insights.Identify("X-Xamarin-Identify-Guest", null);
        }

        protected override bool IsInitialized
        {
            get { return Insights.IsInitialized; }
        }
    }
}
