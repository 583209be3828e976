/*
 * Defines MvvmCross value converters that are registered by name through ValueConverter
 * attributes. One upper-cases strings and treats null as empty text. The other two turn any value
 * into a bool that tells whether it is null or not null.
 */
using System;
using System.Globalization;
using Cirrious.CrossCore.Converters;

namespace Events.ValuesConversion
{
    [ValueConverter(Name)]
    public sealed class UppercaseValueConverter : MvxValueConverter<string, string>
    {
        public const string Name = "Uppercase";

        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // ToUpper with no arguments uses the current culture, not the culture parameter; a
            // null value becomes an empty string instead of throwing.
            return (value ?? string.Empty).ToUpper();
        }
    }

    /// <summary>
    /// NullConverter
    /// </summary>
    [ValueConverter(Name)]
    [ValueConverter(AliasName)]
    public class NullConverter : IMvxValueConverter
    {
        /// <summary>
        /// Both this name and AliasName are registered, so bindings can refer to this converter by
        /// either one.
        /// </summary>
        public const string Name = "NullConverter";

        /// <summary>
        /// IsNull
        /// </summary>
        public const string AliasName = "IsNull";

        #region IMvxValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    [ValueConverter(Name)]
    public class NotNullConverter : IMvxValueConverter
    {
        public const string Name = "NotNullConverter";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value == null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
