/*
 * Gives the current UTC and local time, a time zone offset, and a reset.
 */
using System;

namespace Events.Services
{
    public interface IDateTimeService
    {
        DateTime UtcNow { get; }

        DateTime Now { get; }

        TimeSpan TimeZoneOffset { get; }

        void Reset();
    }
}
