/*
 * Adapts the Google Analytics SDK's logger interface to the app's own logger. Errors and warnings
 * are forwarded, and info and verbose messages are dropped. The level the SDK reads comes from app
 * settings on every read and cannot be set through this class.
 */
using Android.Gms.Analytics;
using Events.AppSettings;
using Events.Logging;
using Events.Services;
using Cirrious.CrossCore;
using Java.Lang;

namespace Events.Android.Analytics
{
    public class AndroidGoogleAnalyticsLogger : Java.Lang.Object, global::Android.Gms.Analytics.ILogger
    {
        private const int VerboseLevel = 0;
        private const int InfoLevel = 1;
        private const int WarningLevel = 2;
        private const int ErrorLevel = 3;

        private readonly Events.Logging.ILogger _logger;

        public AndroidGoogleAnalyticsLogger(Events.Logging.ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Exception resolves to Java.Lang.Exception here, because the file imports Java.Lang and
        /// not System. Its text is appended to a fixed prefix and sent through the string overload.
        /// </summary>
        public void Error(Exception exception)
        {
            Error("Exception was caught: " + exception);
        }

        public void Error(string message)
        {
            _logger.Error(message);
        }

        public void Info(string message)
        {
        }

        public void Verbose(string message)
        {
        }

        public void Warn(string message)
        {
            _logger.Warning(message);
        }

        public int LogLevel
        {
            get
            {
                // Settings are resolved from the Mvx container on each get, so a changed
                // LoggerLevel takes effect at the next read. IAppSettings must already be
                // registered when the SDK reads this.
                var appSettings = Mvx.Resolve<IAppSettings>();
                // For example, Warning maps to 2 and Error maps to 3. Debug, None and any unlisted
                // value all map to 0, the most verbose level.
                switch (appSettings.LoggerLevel)
                {
                    case Events.Services.LogLevel.Debug:
                        return VerboseLevel;
                    case Events.Services.LogLevel.Error:
                        return ErrorLevel;
                    case Events.Services.LogLevel.Info:
                        return InfoLevel;
                    case Events.Services.LogLevel.None:
                        return VerboseLevel;
                    case Events.Services.LogLevel.Warning:
                        return WarningLevel;
                    default:
                        return VerboseLevel;
                }
            }
            set { throw new System.NotImplementedException("Log level is set in AppSettings"); }
        }
    }
}
