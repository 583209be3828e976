/*
 * Converts a TimeSpan into a display string of hours and minutes, registered as the "Duration"
 * value converter for bindings.
 */
using Cirrious.CrossCore.Converters;
using Events.Utils;
using System;
using System.Globalization;

namespace Events.ValuesConversion
{
    [ValueConverter("Duration")]
    public sealed class DurationValueConverter : MvxValueConverter<TimeSpan, string>
    {
        protected override string Convert(TimeSpan value, Type targetType, object parameter, CultureInfo culture)
        {
            // Seconds are dropped by the int cast. For 95 minutes the hours format gets 1 and 35,
            // while 45 minutes uses the minutes-only format.
            var totalMinutes = (int)value.TotalMinutes;
            var result = totalMinutes >= 60 ? 
                string.Format(Strings.EventEntity_DurationFormatHoursMinutes, totalMinutes / 60, totalMinutes % 60) : 
                string.Format(Strings.EventEntity_DurationFormatMinutes, totalMinutes);
            return result.Trim();
        }
    }
}
