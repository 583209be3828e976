/*
 * Reports the build version as an integer.
 */
namespace Events.PlatformBridge
{
    public interface IBuildInfoProvider
    {
        int BuildVersion { get; }

    }
}
