/*
 * Gives current UTC time from the Java clock and local time by adding a time-zone offset cached at
 * construction. The cache stays unchanged until Reset recomputes it, so Now follows a zone change
 * only after Reset.
 */
using System;
using Java.Util;
using Events.IOC;
using Events.Services;

namespace Events.Android
{
    [Implementation(Lazy = true, Scope = Scope.Application)]
    public class AndroidDateTimeService : IDateTimeService
    {
        private TimeSpan _timeZoneOffset;

        public AndroidDateTimeService()
        {
            _timeZoneOffset = TimeZoneOffset;
        }

        private long NowMillis
        {
            get
            {
                using (var calendar = new Date())
                {
                    return calendar.Time;
                }
            }
        }

        public DateTime UtcNow
        {
            // Adds the Java millisecond count to the Unix epoch; e.g. a count of 1000 gives one
            // second past it.
            get { return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(NowMillis); }
        }

        public DateTime Now
        {
            get { return DateTime.SpecifyKind(UtcNow.Add(_timeZoneOffset), DateTimeKind.Local);}
        }

        public TimeSpan TimeZoneOffset
        {
            get
            {
                var tz = Java.Util.TimeZone.Default;
                // Getting the offset for the current instant includes any daylight saving in
                // effect at that moment.
                return TimeSpan.FromMilliseconds(tz.GetOffset(NowMillis));
            }
        }

        public void Reset()
        {
            _timeZoneOffset = TimeZoneOffset;
        }
    }
}
