/*
 * Maps a favorite flag to the filled or empty star drawable id. Converting back, only the filled
 * star's id gives true; any other id gives false.
 */
using System;
using Cirrious.CrossCore.Converters;

namespace Events.Android.ValuesConversion
{
    public class FavoriteStarConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            return value ? Resource.Drawable.favorite_star : Resource.Drawable.favorite_star_empty;
        }

        protected override bool ConvertBack(int value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            return value == Resource.Drawable.favorite_star ? true : false;
        }
    }
}
