/*
 * Turns a DateTime into its display string.
 */
using System;

namespace Events.Services.l10n
{
    public interface IDateTimeFormatter
    {
        String Format(DateTime dateTime);
    }
}
