/*
 * Base for a crash reporter whose platform calls are supplied by subclasses through the abstract
 * members. Initialize starts reporting with the API key from app settings. RegisterUser and
 * UnRegisterUser attach or detach a user's id and properties. All three do nothing in a Debug
 * build. The two user methods also do nothing until IsInitialized reports true, so Initialize must
 * succeed first.
 */
using Events.Logging;
using System.Collections.Generic;
using Events.AppSettings;
using Events.AppSettings.Configuration;

namespace Events
{
    public abstract class InsightsCrashReporter : ICrashReporter
    {
        protected readonly ILogger _log;
        protected readonly IAppSettings _appSettings;

        protected abstract void InitializeInsights(string apiKey);
        protected abstract void RegisterInsightsUser(string userID, IDictionary<string, string> table);
        protected abstract void UnRegisterInsightsUser();
        protected abstract bool IsInitialized { get; }

        protected InsightsCrashReporter(ILogger log, IAppSettings appSettings)
        {
            _log = log;
            _appSettings = appSettings;
        }

        public void Initialize()
        {
            var build = AppEnvironment.Build;
            var key = _appSettings.XamarinInsightsAPIKey;

            _log.Info("Starting Xamarin Insights for configuration: {0}", build);

            if (build == BuildConfiguration.Debug)
            {
                _log.Warning("Xamarin Insights Initialize is disabled for Debug configuration");
                return;
            }
            
            // A null, empty or whitespace-only key turns reporting off without raising an error.
            if(string.IsNullOrWhiteSpace(key) == true)
            {
                _log.Warning("API key is empty, so Xamarin Insights will be disabled");
                return;
            }

            // Repeated calls stop here once the subclass reports that it is initialized.
            if (IsInitialized == true)
            {
                return;
            }

            InitializeInsights(key);
        }

        public void RegisterUser(CrashReporterUser user)
        {
            if (AppEnvironment.Build == BuildConfiguration.Debug)
            {
                _log.Warning("Xamarin Insights RegisterUser is disabled for Debug configuration");
                return;
            }

            // When reporting was never started this returns silently, with no log entry.
            if (!IsInitialized)
            {
                return;
            }

            // The id and the property table come from the user object and are passed to the
            // subclass unchanged.
            RegisterInsightsUser(user.GetUniqueId(), user.GetProperties());
        }

        public void UnRegisterUser()
        {
            if (AppEnvironment.Build == BuildConfiguration.Debug)
            {
                _log.Warning("Xamarin Insights UnRegisterUser is disabled for Debug configuration");
                return;
            }

            if (!IsInitialized)
            {
                return;
            }

            UnRegisterInsightsUser();
        }
    }
}
