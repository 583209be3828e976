/*
 * Actions for a networking login, with Undefined as the zero default.
 */
namespace Events.ViewModels
{
    public enum NetworkingLoginAction
    {
        Undefined,
        Start,
        Autologin,
        MeetingStatus
    }
}
