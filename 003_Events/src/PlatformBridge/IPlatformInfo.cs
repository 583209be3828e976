/*
 * Reports which platform the code runs on.
 */
namespace Events.PlatformBridge
{
    public interface IPlatformInfo
    {
        PlatformType Platform { get; }
    }
}
