/*
 * Picks a date and time formatter for a format kind and culture.
 */
using System.Globalization;

namespace Events.Services.l10n
{
    public interface IDateTimeFormatterProvider
    {
        IDateTimeFormatter GetFormatter(DateTimeFormatKind kind, CultureInfo cultureInfo);
    }
}
