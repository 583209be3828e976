/*
 * Exposes app configuration through IAppSettings by reading from two injected data objects and one
 * static source. Server, logging, notification, content-version, locale and analytics values come
 * from the prebuild data. The application id and bar colors come from the bundled data, and build
 * and application kind come from AppEnvironment. Every property reads its source again on each
 * access, so nothing is cached here.
 */
using System;
using Cirrious.CrossCore.UI;
using Events.AppSettings.Configuration;
using Events.Services;
using Events.Utils;

namespace Events.AppSettings
{

    public sealed class AppSettings : IAppSettings
    {
        private readonly PrebuildSettingsData _prebuildData;
        private readonly BundledSettingsData _bundledData;

        /// <summary>
        /// Neither argument is checked for null; a null one only fails when a property that reads
        /// it is accessed.
        /// </summary>
        public AppSettings(PrebuildSettingsData prebuildData, BundledSettingsData bundledData)
        {
            _prebuildData = prebuildData;
            _bundledData = bundledData;
        }

        public ServerMode ServerMode
        {
            get { return _prebuildData.ServerConfig.ServerMode; }
        }

        public ServerType ServerType
        {
            get { return _prebuildData.ServerConfig.ServerType; }
        }

        public bool IsPreviewMode
        {
            get
            { 
                return _prebuildData.ServerConfig.PreviewMode; 
            }
        }

        public LogLevel LoggerLevel
        {
            get { return _prebuildData.Logger.Level; }
        }

        public NotificationSettings NotificationSettings
        {
            get { return _prebuildData.NotificationSettings; }
        }

        /// <summary>
        /// Unlike the other properties, this one and ApplicationKind ignore the constructor
        /// arguments and read the static AppEnvironment.
        /// </summary>
        public BuildConfiguration Build
        {
            get { return AppEnvironment.Build; }
        }

        public ApplicationKind ApplicationKind
        {
            get { return AppEnvironment.ApplicationKind; }
        }

        public string ContentVersion
        {
            get { return _prebuildData.ContentVersion; }
        }

        public string Locale
        {
            get { return _prebuildData.Locale; }
        }

        public string XamarinInsightsAPIKey
        {
            get { return _prebuildData.XamarinInsightsAPIKey; }
        }

        public string GoogleAnalyticsId
        {
            get { return _prebuildData.GoogleAnalyticsId; }
        }

        #region Bundled

        public int ApplicationId
        {
            get { return _bundledData.ApplicationId; }
        }

        public MvxColor ApplicationBarColor
        {
            get
            { 
                // When no bar color is bundled (null or empty), this falls back to opaque white
                // (255,255,255,255); otherwise the stored string goes through ColorFromHexString.
                return string.IsNullOrEmpty(_bundledData.ApplicationBarColor)
                    ? new MvxColor(255, 255, 255, 255)
                    : _bundledData.ApplicationBarColor.ColorFromHexString();
            }
        }

        public MvxColor ApplicationBarControlsColor
        {
            get
            { 
                // When no controls color is bundled, controls default to opaque black (0,0,0,255),
                // which contrasts with the white bar default.
                return string.IsNullOrEmpty(_bundledData.ApplicationBarControlsColor)
                    ? new MvxColor(0, 0, 0, 255)
                    : _bundledData.ApplicationBarControlsColor.ColorFromHexString();
            }
        }

        #endregion
    }
}
