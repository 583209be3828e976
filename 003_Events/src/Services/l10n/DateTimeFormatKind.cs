/*
 * Kinds of date and time formatting requested from a formatter provider.
 */
namespace Events.Services.l10n
{
    public enum DateTimeFormatKind
    {
        ShortTime,
        LongTime,
        DayOfWeakWithShortTime,
        ScheduleEventTimeHack
    }
}
