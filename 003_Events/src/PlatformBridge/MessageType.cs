/*
 * Lists message types; Error aliases Warning, and Success and Ok alias Confirmation.
 */
namespace Events.PlatformBridge
{
    public enum MessageType
    {
        Info,
        Warning,
        Confirmation,
        Error = Warning,
        Success = Confirmation,
        Ok = Confirmation
    }
}
