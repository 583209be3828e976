/*
 * Receives push registration results: a device token on success, a failure, or a received
 * notification.
 */
namespace Events.Hooks
{
    public interface IPushHook
    {
        void Registered(string deviceToken);
        void Failed();
        void ReceivedPushNotification();
    }
}
