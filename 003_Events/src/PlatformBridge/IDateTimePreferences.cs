/*
 * Reports the preferred hour format.
 */
namespace Events.PlatformBridge
{
    public interface IDateTimePreferences
    {
        HourFormat HourFormat { get; }
    }
}
