/*
 * Gives the time zone for a conference id.
 */
using System;

namespace Events.PlatformBridge
{
    public interface ITimeZoneProvider
    {
        TimeZoneInfo GetConferenceTimeZone(int conferenceId);
    }
}
