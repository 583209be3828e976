/*
 * Turns a bound flag into a padding in pixels: 12 dp converted through DimensionCalculator,
 * whatever the flag's value.
 */
using System;
using System.Globalization;
using Cirrious.CrossCore.Converters;
using Events.Android.Services;

namespace Events.Android.ValuesConversion
{
    public sealed class EventPaddingConverter : MvxValueConverter<bool, int>
    {
        private const float cornerEventPadding = 4;
        private const float middleEventPadding = 12;

        protected override int Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            var dimensionCalculator = DimensionCalculator.Instance;
            return (int)dimensionCalculator.PixelsFromDP(middleEventPadding);   
        }
    }
}
