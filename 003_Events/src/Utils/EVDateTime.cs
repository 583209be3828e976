/*
 * Serves the current time through an IDateTimeService taken from the MvvmCross container, so the
 * clock can be replaced by registering another service. When none is registered, a private
 * fallback returns the system clock and the local time zone.
 */
using System;
using Cirrious.CrossCore;
using Events.Utils.Diagnostics;
using Events.Services;

namespace Events.Utils
{
    public class EVDateTime
    {
        protected EVDateTime()
        {
        }

        private class DummyDateTimeService : IDateTimeService
        {
            void IDateTimeService.Reset()
            { }
            DateTime IDateTimeService.UtcNow { get { return DateTime.UtcNow; } }
            DateTime IDateTimeService.Now { get { return DateTime.Now; } }
            /// <summary>
            /// Offset of the local zone at the current moment, so it follows daylight saving
            /// changes.
            /// </summary>
            public TimeSpan TimeZoneOffset { get { return TimeZoneInfo.Local.GetUtcOffset(DateTime.Now); } }
        }

        static readonly IDateTimeService _dummyDateTimeService = new DummyDateTimeService();
        static IDateTimeService _dateTimeService = null;

        static IDateTimeService DateTimeService
        {
            get
            {
                if (_dateTimeService == null)
                {
                    Mvx.TryResolve(out _dateTimeService);
                }

                // Resolution is tried again on every read until a service is registered, and the
                // result is then cached. Until that happens, each read uses the fallback.
                return _dateTimeService ?? _dummyDateTimeService;
            }
        }

        public static DateTime UtcNow { get { return DateTimeService.UtcNow; } }
        
        public static DateTime Now { get { return DateTimeService.Now; } }

        public static TimeSpan TimeZoneOffset { get { return DateTimeService.TimeZoneOffset; } }
    }
}
