/*
 * Singleton, created lazily, that returns a conference's time zone by loading the conference
 * through the accessor on every call.
 */
using System;
using Events.DAL.Accessors.Interface;
using Events.IOC;
using Events.Conference;

namespace Events.PlatformBridge
{
    [Implementation(Scope = Scope.Singleton, Lazy = true)]
    internal sealed class DroidTimeZoneProvider : ITimeZoneProvider
    {
        private readonly IConferenceAccessor _conferenceAccessor;
        public DroidTimeZoneProvider(IConferenceAccessor conferenceAccessor, IConference conference)
        {
            _conferenceAccessor = conferenceAccessor;
        }

        TimeZoneInfo ITimeZoneProvider.GetConferenceTimeZone(int conferenceId)
        {
            // Nothing is cached here; each call goes to the accessor.
            return _conferenceAccessor.GetById(conferenceId).TimeZone;
        }
    }
}
