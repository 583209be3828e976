/*
 * Lists the 12-hour and 24-hour clock formats.
 */
namespace Events.PlatformBridge
{
    public enum HourFormat
    {
        H12,
        H24
    }
}
