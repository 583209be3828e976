/*
 * Converts DateTime values into a given time zone, or into the current conference's zone, by going
 * through UTC and then applying the zone's offset. The zone provider is resolved from the
 * container once, on first use of the class, so it must be registered before then.
 */
using System;
using Cirrious.CrossCore;
using Events.PlatformBridge;

namespace Events.Utils
{
    public static class TimeZoneUtils
    {
        private static readonly ITimeZoneProvider _timeZoneProvider = Mvx.Resolve<ITimeZoneProvider>();

        public static DateTime ConvertToTimeZone(DateTime time, TimeZoneInfo timeZoneInfo)
        {
            // Example: a UTC 10:00 with a zone offset of +03:00 yields 13:00.
            return ToZeroUnspecifiedOffset(ToUtcOffset(time)).ToOffset(timeZoneInfo.GetUtcOffset(time)).DateTime;
        }

        public static DateTimeOffset ToZeroUnspecifiedOffset(this DateTimeOffset @this)
        {
            return new DateTimeOffset(DateTime.SpecifyKind(@this.DateTime, DateTimeKind.Unspecified), TimeSpan.Zero);
        }

        public static DateTimeOffset ToUtcOffset(this DateTime @this)
        {
            // ToUniversalTime treats Unspecified as local time, so only Utc values pass through
            // unchanged.
            var dt = @this.Kind == DateTimeKind.Utc ?
                @this :
                @this.ToUniversalTime();
            
            return new DateTimeOffset(dt, TimeSpan.Zero);
        }

        public static DateTime ToConferenceTimeZone(this DateTime utcTime)
        {
            var conf = Mvx.Resolve<IConferenceManager>().CurrentConference;
            return ConvertToTimeZone(utcTime, _timeZoneProvider.GetConferenceTimeZone(conf.Id));
        }
    }
}
