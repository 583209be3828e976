using System;
using System.Globalization;
using Android.App;
using Cirrious.CrossCore.Converters;

namespace Events.Android.ValuesConversion
{
    /// <summary>
    /// Turns a resource name into its id; the parameter names the resource type and defaults to
    /// "drawable". An unknown name gives 0.
    /// </summary>
    public sealed class ResourceFromNameConverter : MvxValueConverter<string, int>
    {
        private const string DefaultResourceType = "drawable";

        protected override int Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            var context = Application.Context;
            return context.Resources.GetIdentifier(value, parameter as string ?? DefaultResourceType, context.PackageName);
        }
    }
}
