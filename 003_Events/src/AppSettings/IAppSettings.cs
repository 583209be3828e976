/*
 * Exposes read-only application settings: server mode and type, preview flag, log level,
 * notification settings, build, app kind and id, bar colours, content version, locale and
 * analytics keys. Every property has only a getter, so nothing can change settings through this
 * interface.
 */
using Cirrious.CrossCore.UI;
using Events.AppSettings.Configuration;
using Events.Services;

namespace Events.AppSettings
{
    /// <summary>
    /// Four names share Branded's value, so they compare equal to it, and a switch cannot hold
    /// separate cases for them.
    /// </summary>
    public enum ApplicationKind
    {
        Undefined,
        Browser,
        Branded,
        Preview,
        MultiEvent,
        Networking,
        Schedule,
        BigComponent,
        Hub,
        // The branded event app, whose networking is a feature of the conference.
        EventNetworking = Branded,
        // Brand builds of the branded app.
        Release = Branded,
        Obmeno = Branded,
        Lordarel = Branded
    };

    public interface IAppSettings
    {
        ServerMode ServerMode { get; }

        ServerType ServerType { get; }

        bool IsPreviewMode { get;  }

        LogLevel LoggerLevel { get; }

        NotificationSettings NotificationSettings { get; }

        BuildConfiguration Build { get; }

        ApplicationKind ApplicationKind { get; }

        int ApplicationId { get; }

        MvxColor ApplicationBarColor { get; }

        MvxColor ApplicationBarControlsColor { get; }

        string ContentVersion { get; }

        string Locale { get; }

        string XamarinInsightsAPIKey { get; }

        string GoogleAnalyticsId { get; }
    }
}
