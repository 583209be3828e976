/*
 * Converts a time zone to and from a string.
 */
using System;

namespace Events.PlatformBridge
{
    public interface ITimeZoneSerializer
    {
        TimeZoneInfo Deserialize(string data);

        string Serialize(TimeZoneInfo timeZone);
    }
}
