/*
 * Maps a bound flag to a view alpha: true keeps full opacity (1), false dims to 0.7.
 */
using System;
using Cirrious.CrossCore.Converters;


namespace Events.Android.ValuesConversion
{
    public sealed class FavoriteTimeOverlayConverter : MvxValueConverter<bool, float>
    {        
        const float alphaForOverlayTime = 0.7f;

        protected override float Convert(bool value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            return value ? 1f :  alphaForOverlayTime;
        }
    }
}
