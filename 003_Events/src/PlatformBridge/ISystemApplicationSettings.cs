/*
 * Reports whether HTTPS is enabled.
 */
namespace Events.PlatformBridge
{
    public interface ISystemApplicationSettings
    {
        bool HttpsEnabled { get; }
    }
}
