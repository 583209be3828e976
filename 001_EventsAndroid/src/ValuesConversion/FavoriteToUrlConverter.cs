/*
 * Maps a favorite flag to a resource reference by inserting the lowercase flag. True gives
 * res:attendee_fav_true, and false gives res:attendee_fav_false.
 */
using System;
using Cirrious.CrossCore.Converters;
using Events.ValuesConversion;

namespace Events.Android.ValuesConversion
{
    [ValueConverter("FavoriteToUrl")]
    public sealed class FavoriteToUrlConverter : MvxValueConverter<bool, string>
    {
        private const string ResTemplate = "res:attendee_fav_{0}";

        protected override string Convert(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return string.Format(ResTemplate, value.ToString().ToLower());
        }
    }
}
