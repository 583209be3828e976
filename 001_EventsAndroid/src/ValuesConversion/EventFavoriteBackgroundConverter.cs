using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;

namespace Events.Android.ValuesConversion
{
    /// <summary>
    /// The background of a session tile: a favourite is highlighted in the conference color, as
    /// the selected tab is; other tiles keep no background.
    /// </summary>
    public sealed class EventFavoriteBackgroundConverter : MvxValueConverter<bool, Drawable>
    {
        protected override Drawable Convert(bool value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            return value ? new ColorDrawable(Color.ParseColor(Mvx.Resolve<IConferenceManager>().CurrentConference.Settings.ConferenceColor)) : null;
        }
    }
}
