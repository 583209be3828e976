/*
 * Supplies the Android side of the shared culture provider with two inputs. One is the device's
 * default Java locale, rendered as a string. The other is the locale read once from app settings
 * at construction.
 */
using Events.Logging;
using Events.IOC;
using Events.AppSettings;
using BaseCultureInfoProvider = Events.Localization.BaseCultureInfoProvider;

namespace Events.Android
{
    [Implementation(Scope = Scope.Application)]
    public class AndroidCultureInfoProvider : BaseCultureInfoProvider
    {
        private readonly string _configLanguageName;

        public AndroidCultureInfoProvider(IAppSettings appSettings, ILogger logger)
            : base(logger)
        {
            _configLanguageName = appSettings.Locale;
        }

        protected override string GetSystemLanguageCode()
        {
            var cultureInfo = Java.Util.Locale.Default;
            // Concatenating with an empty string yields the locale's text form, and yields an
            // empty string if the locale is null.
            return cultureInfo + "";
        }

        protected override string GetConfigLanguageName()
        {
            return _configLanguageName;
        }
    }
}
