/*
 * Lists the two platforms: Android and iOS.
 */
namespace Events.PlatformBridge
{
    public enum PlatformType
    {
        Android,
        iOS
    }
}
