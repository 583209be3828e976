using System;
using System.Globalization;

namespace Events.Utils
{
    public static class DateTimeExt
    {
        public static readonly DateTime UnixEpochUtc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Whole seconds since the Unix epoch. A local time is converted to UTC first; any other
        /// time is taken as UTC.
        /// </summary>
        public static long ToUnixTimestampSeconds(this DateTime dateTime)
        {
            var utc = dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : dateTime;
            return (long)(utc - UnixEpochUtc).TotalSeconds;
        }

        /// <summary>
        /// The current culture's day of week, month and day, e.g. "Monday, June 15".
        /// </summary>
        public static string ToDayOfWeekDayAndMonth(this DateTime dateTime)
        {
            return dateTime.ToString("dddd, " + CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern);
        }

        /// <summary>
        /// The current culture's short time, e.g. "14:05".
        /// </summary>
        public static string ToShortTime(this DateTime dateTime)
        {
            return dateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
        }

        /// <summary>
        /// The current culture's month and day, e.g. "June 15".
        /// </summary>
        public static string ToMonthAndDay(this DateTime dateTime)
        {
            return dateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern);
        }
    }
}
