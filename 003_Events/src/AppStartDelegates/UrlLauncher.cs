using System;
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;
using Events.Components;

namespace Events.AppStartDelegates
{
    /// <summary>
    /// A link the app was started with, read from the bundle that the platform built from it
    /// (marked "url_launcher"): a networking autologin link or a meeting link.
    /// </summary>
    public sealed class UrlLauncher
    {
        private const string MeetingStatusAction = "meetingstatus";
        private readonly IDictionary<string, string> _data;

        private UrlLauncher(IDictionary<string, string> data)
        {
            _data = data;
        }

        public static bool TryParse(IMvxBundle bundle, out UrlLauncher launcher)
        {
            string marker;
            launcher = bundle != null && bundle.Data != null && bundle.Data.TryGetValue("url_launcher", out marker)
                && bool.TrueString.Equals(marker, StringComparison.OrdinalIgnoreCase)
                ? new UrlLauncher(bundle.Data)
                : null;
            return launcher != null;
        }

        /// <summary>
        /// "meetingstatus" for a meeting link, "autologin" for a networking startup link.
        /// </summary>
        public string Action
        {
            get { return Value("action") ?? (IsNetworkingStartup ? "autologin" : null); }
        }

        public string ConferenceId
        {
            get { return Value("conferenceId"); }
        }

        public bool IsNetworkingLink
        {
            get { return IsNetworkingStartup || MeetingStatusAction.Equals(Action); }
        }

        /// <summary>
        /// The networking page the link leads to.
        /// </summary>
        public string InternalUrl
        {
            get
            {
                var conference = Conference.Conference.GetById(int.Parse(ConferenceId));
                var pin = Value("pin");
                int meeting;
                if (MeetingStatusAction.Equals(Action) && int.TryParse(Value("meeting"), out meeting))
                    return NetworkingComponent.UriComposer.NotificationMeetingStatus(conference, pin, meeting).AbsoluteUri;
                return (pin == null
                    ? NetworkingComponent.UriComposer.StartupLogin(conference)
                    : NetworkingComponent.UriComposer.StartupAutologin(conference, pin)).AbsoluteUri;
            }
        }

        private bool IsNetworkingStartup
        {
            get { return bool.TrueString.Equals(Value("networking"), StringComparison.OrdinalIgnoreCase); }
        }

        private string Value(string key)
        {
            string value;
            return _data.TryGetValue(key, out value) ? value : null;
        }
    }
}
