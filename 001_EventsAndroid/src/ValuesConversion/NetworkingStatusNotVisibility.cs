/*
 * Binding converter that makes a view visible only when the integer is zero; any other value makes
 * it invisible while it keeps its layout space.
 */
using System;
using Android.Views;
using Cirrious.CrossCore.Converters;
using Events.ValuesConversion;

namespace Events.Android.ValuesConversion
{
    [ValueConverter("NetworkingStatusNotVisibility")]
    public sealed class NetworkingStatusNotVisibility : MvxValueConverter<int, ViewStates>
    {
        protected override ViewStates Convert(int value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // E.g. 0 gives Visible, and 3 or -1 gives Invisible.
            return value == 0 ? ViewStates.Visible : ViewStates.Invisible;
        }
    }
}
