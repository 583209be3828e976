/*
 * Binds a bool to visibility: true gives Visible and false gives Invisible, which keeps the view's
 * space in the layout, unlike Gone.
 */
using System;
using System.Globalization;
using Android.Views;
using Cirrious.CrossCore.Converters;

namespace Events.Android.ValuesConversion
{
	public class AndroidVisibilityConverter : MvxValueConverter<bool, ViewStates>
	{
		public AndroidVisibilityConverter()
		{
		}

		protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
		{
			return value ? ViewStates.Visible : ViewStates.Invisible;
		}
	}
}
