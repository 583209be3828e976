/*
 * Value converters for data binding, each registered by InitializationHelper under the name in its
 * ValueConverter attribute. They turn bound values into booleans, localized strings, formatted
 * times, conference setting values and counts, and those with constructor parameters get them from
 * the container.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Cirrious.CrossCore.Converters;
using Events.Components;
using Events.Logging;
using Events.PlatformBridge;
using Events.Services;
using Events.Services.l10n;

namespace Events.ValuesConversion
{
    [ValueConverter("IsFeatureEnabled")]
    internal sealed class FeatureEnabledConverter
        : MvxValueConverter<string, bool>
    {
        private readonly IComponentManager _componentManager;

        public FeatureEnabledConverter(IComponentManager componentManager)
        {
            _componentManager = componentManager;
        }

        protected override bool Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // True when the component manager reports the feature named by the bound string as
            // enabled.
            return _componentManager.IsFeatureEnabled(value);
        }
    }

    /// <summary>
    /// Represents custom MvxValueConverter for the "StringNotNullOrEmpty" name
    /// </summary>
    [ValueConverter("StringNotNullOrEmpty")]
    internal sealed class StringNotNullOrEmptyValueConverter :
        MvxValueConverter<string, bool>
    {
        protected override
            bool Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return !String.IsNullOrEmpty(value);
        }
    }

    /// <summary>
    /// Represents custom MvxValueConverter for the "Not" name
    /// </summary>
    [ValueConverter("Not")]
    public class NotConverter : MvxValueConverter<bool, bool>
    {
        public const string Name = "Not";

        protected override
            bool Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value;
        }
    }

    /// <summary>
    /// Represents custom MvxValueConverter for "Strings" name
    /// </summary>
    [ValueConverter("Strings")]
    internal sealed class StringsValueConverter : 
        MvxValueConverter<string, string>
    {
        private readonly ILogger _logger;

        public StringsValueConverter(ILogger logger)
        {
            _logger = logger;
        }

        protected override
            string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Looks the bound value up as a resource key for the binding's culture; the result is
            // null when no resource has that key.
            var res = Strings.ResourceManager.GetString(value, culture);
            LogConversion(value, res);
            return res;
        }

        /// <summary>
        /// In debug logs binds performed between source strings and resources
        /// Called only in debug builds
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void LogConversion(string src, string res)
        {
            _logger.Debug("Resolved localizable string: {0} -> {1}", src, res ?? "<null>");
        }
    }

    [ValueConverter("FormatTime")]
    internal sealed class FormatTimeConverter : MvxValueConverter<DateTime, string>
    {
        private readonly IDateTimeFormatterProvider _formatterProvider;

        public FormatTimeConverter(IDateTimeFormatterProvider formatterProvider)
        {
            _formatterProvider = formatterProvider;
        }

        protected override string Convert(DateTime value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter parameter is required and must be the name of a DateTimeFormatKind
            // member; a null or unknown parameter makes this throw.
            var timeFormat = (DateTimeFormatKind)Enum.Parse(typeof(DateTimeFormatKind), parameter.ToString());
            return _formatterProvider.GetFormatter(timeFormat, culture).Format(value);
        }
    }

    [ValueConverter("EnumEquals")]
    internal sealed class EnumEqualsValueConverter : MvxValueConverter<Enum, bool>
    {
        protected override bool Convert(Enum value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null)
            {
                // A null parameter matches only a null value.
                return value == null;
            }

            if (parameter is string)
            {
                // A string parameter is compared with the member name, case-sensitively, so "2"
                // would not match the member whose number is 2.
                return value.ToString().Equals(parameter);
            }

            int result;
            // Any other parameter, such as a boxed int, is compared by its text as a number with
            // the enum's numeric value; for example, parameter 2 matches the member with value 2.
            if (Int32.TryParse(parameter.ToString(), out result))
            {
                return System.Convert.ToInt32(value).Equals(result);
            }
            
            // Parameters whose text is not a number never match.
            return false;
        }        
    }

    [ValueConverter("AdvancedSetting")]
    internal sealed class AdvancedSettingValueConverter : MvxValueConverter<string, string>
    {
        private readonly IConferenceManager _conferenceManager;

        public AdvancedSettingValueConverter(IConferenceManager conferenceManager)
        {
            _conferenceManager = conferenceManager;
        }

        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter's text is the fallback returned when the setting can't be found.
            var defaultResult = parameter != null ?
                parameter.ToString() :
                null;

            string result = null;
            // The value must have the form "feature.setting.key" with exactly three dot-separated
            // parts; for example "A.B.C" reads key C of setting B of feature A in the current
            // conference, while "A.B" or "A.B.C.D" falls through to the fallback.
            if (value != null && value.Contains("."))
            {
                var parameters = value.Split('.');
                if (parameters.Length == 3)
                {
                    var featureID = parameters[0];
                    var settingName = parameters[1];
                    var settingKey = parameters[2];

                    // Only the first setting with a matching name is used.
                    var setting = _conferenceManager.CurrentConference.Settings
                        .SettignsForFeature(featureID)
                        .FirstOrDefault(s => settingName.Equals(s.Name));

                    string advancedSettingValue;
                    if (setting != null && setting.Settings != null && setting.Settings.TryGetValue(settingKey, out advancedSettingValue))
                    {
                        result = advancedSettingValue;
                    }
                }
            }

            // Example: with parameter "x", a missing key returns "x"; with no parameter it returns
            // null.
            return result ?? defaultResult;
        }
    }

    [ValueConverter("Count")]
    internal sealed class CountValueConverter : MvxValueConverter<IEnumerable, int>
    {
        protected override int Convert(IEnumerable value, Type targetType, object parameter, CultureInfo culture)
        {
            // Enumerates the whole sequence to count it, since a non-generic IEnumerable has no
            // count of its own.
            return value.Cast<object>().Count();
        }
    }
}
