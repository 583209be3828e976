using System;
using System.Globalization;
using Events.Logging;
using Events.Services.Localization;

namespace Events.Localization
{
    /// <summary>
    /// The system culture comes from the platform's language code; the application culture is the
    /// configured language when it names a known culture, otherwise the system culture.
    /// </summary>
    public abstract class BaseCultureInfoProvider : ICultureInfoProvider
    {
        private readonly ILogger _logger;

        protected BaseCultureInfoProvider(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The configured language name, e.g. "de-DE"; null or empty when none is set.
        /// </summary>
        protected abstract string GetConfigLanguageName();

        /// <summary>
        /// The platform's language code, e.g. "en_US".
        /// </summary>
        protected abstract string GetSystemLanguageCode();

        public CultureInfo GetSystemCultureInfo()
        {
            return ToCultureInfo(GetSystemLanguageCode()) ?? CultureInfo.InvariantCulture;
        }

        public CultureInfo GetApplicationCultureInfo()
        {
            return ToCultureInfo(GetConfigLanguageName()) ?? GetSystemCultureInfo();
        }

        /// <summary>
        /// Accepts both "en_US" and "en-US"; gives null for an empty or unknown name.
        /// </summary>
        private CultureInfo ToCultureInfo(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            try
            {
                return CultureInfo.GetCultureInfo(name.Replace('_', '-'));
            }
            catch (CultureNotFoundException)
            {
                _logger.Warning("Unknown culture: {0}", name);
                return null;
            }
        }
    }
}
