/*
 * Formats a bound DateTime with the ToDayOfWeekDayAndMonth extension; culture and parameter are
 * not used.
 */
using System;
using Cirrious.CrossCore.Converters;
using Events.Utils;

namespace Events.Android.ValuesConversion
{
    public sealed class FormattedDateTimeConverter : MvxValueConverter<DateTime, string>
    {
        protected override string Convert(DateTime value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            return value.ToDayOfWeekDayAndMonth();
        }
    }
}
