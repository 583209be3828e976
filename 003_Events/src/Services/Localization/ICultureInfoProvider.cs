/*
 * Supplies the system culture and the application culture separately.
 */
using System.Globalization;

namespace Events.Services.Localization
{
    public interface ICultureInfoProvider
    {
        CultureInfo GetSystemCultureInfo();

        CultureInfo GetApplicationCultureInfo();
    }
}
