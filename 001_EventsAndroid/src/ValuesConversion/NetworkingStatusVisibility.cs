/*
 * Binding converter that makes a view visible for any non-zero integer; zero makes it invisible,
 * still taking space.
 */
using System;
using Android.Views;
using Cirrious.CrossCore.Converters;
using Events.ValuesConversion;

namespace Events.Android.ValuesConversion
{
    [ValueConverter("NetworkingStatusVisibility")]
    public sealed class NetworkingStatusVisibility : MvxValueConverter<int, ViewStates>
    {
        protected override ViewStates Convert(int value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // E.g. 2 or -1 gives Visible, and 0 gives Invisible.
            return value != 0 ? ViewStates.Visible : ViewStates.Invisible;
        }
    }
}
