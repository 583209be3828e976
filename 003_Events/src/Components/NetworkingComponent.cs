/*
 * Builds the networking start screen and every networking address from a conference. Name and icon
 * fall back to defaults as in other components. The bundle gives the universal web view model the
 * configured url, or else the composed login page, together with the inherited web settings.
 * UriComposer joins the conference's networking server address, its id and a page path. Both the
 * bundle and the composer need a current conference with server settings.
 */
using System;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.Components.Impl;
using Events.Conference;
using Events.ViewModels;

namespace Events.Components
{
    /// <summary>
    /// The networking web pages (profile, meetings) of the current conference, on the networking
    /// host; its presence enables the Networking feature. A configured url replaces the start page.
    /// </summary>
    [Component("Networking")]
    public class NetworkingComponent : UniversalWebComponent
    {
        protected override string Name
        {
            get { return ComponentName ?? Strings.Title_profile; }
        }

        protected override string Icon
        {
            get { return DisplayIcon ?? "networking"; }
        }

        protected override MvxBundle Bundle
        {
            get
            {
                var conference = Mvx.Resolve<IConferenceManager>().CurrentConference;
                // With no configured url, conference 42 opens the page event/42/login under its
                // networking server address.
                var url = ResourceUrl ?? UriComposer.StartupLogin(conference).AbsoluteUri;
                return UniversalWebViewModel.CreateViewModelParametersBundle(url, LocalUrl, Name, BackAction, navigationEnabled: NavigationEnabled, isBounces: IsBounce);
            }
        }

        /// <summary>
        /// Addresses of the networking pages: {networking host}/event/{conference id}/...
        /// </summary>
        public static class UriComposer
        {
            public static Uri StartupLogin(IConference conference)
            {
                return Compose(conference, "login");
            }

            public static Uri StartupAutologin(IConference conference, string pin)
            {
                // The pin is escaped, so a pin such as "a b" becomes login?pin=a%20b.
                return Compose(conference, "login?pin=" + Uri.EscapeDataString(pin));
            }

            public static Uri EventQuestionsLogin(IConference conference)
            {
                return Compose(conference, "login?returnTo=questions");
            }

            public static Uri AttendeeNewMeeting(IConference conference, int attendeeId)
            {
                // Ids are written as decimal integers and need no escaping; only the pin is
                // escaped.
                return Compose(conference, "meetings/new?attendee=" + attendeeId);
            }

            public static Uri AttendeeMeetingStatus(IConference conference, int meetingId)
            {
                return Compose(conference, "meetings/" + meetingId);
            }

            public static Uri NotificationMeetingStatus(IConference conference, string pin, int meetingId)
            {
                return Compose(conference, "meetings/" + meetingId + "?pin=" + Uri.EscapeDataString(pin));
            }

            private static Uri Compose(IConference conference, string page)
            {
                // The Uri(base, relative) constructor resolves the path against the server
                // address: if that address has a path not ending in a slash, its last segment is
                // replaced rather than extended.
                return new Uri(conference.Context.ServerSettings.NetworkingUri, string.Format("event/{0}/{1}", conference.Id, page));
            }
        }
    }
}
