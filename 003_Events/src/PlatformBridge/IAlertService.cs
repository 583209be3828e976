/*
 * Shows a titled alert, or a message of a given type.
 */
namespace Events.PlatformBridge
{
    public interface IAlertService
    {
        void Show (string title, string message);

        void ShowMessage (string message, MessageType type);
    }
}
