/*
 * String keys and a flag used when the app starts, grouped into top-level launch keys,
 * notification payload fields and start-link parameters. Any code that writes and any code that
 * reads these values must share the same constants, because a changed string would simply stop
 * matching.
 */
namespace Events.Utils
{
    public static class AppStartProtocol
    {
        public const string FlagNotification = "notification";

        // Lets whether application should be started from login screen or from the conference screen.
        public const string KeyShouldStartFromLogin = "appstart#shouldStartFromLogin";

        // Lets whether login should be performed or not.
        public const string KeyAutologin = "appstart#autologin";

        public const string KeyMeetingLink = "appstart#meeting";

        public static class Notifications
        {
            public const string Title = "notification.title";
            public const string Message = "notification.message";
            public const string Target = "notification.target";
            public const string Data = "notification.data";
        }

        /// <summary>
        /// Parameter names for start links; these short names lack the appstart# prefix used by the
        /// top-level keys.
        /// </summary>
        public static class StartLink
        {
            public const string Component = "component";
            public const string ConferenceId = "conferenceId";
            public const string Action = "action";
            public const string MeetingId = "meetingId";
            public const string ApplicationId = "appId";
            public const string Pin = "pin";
        }
    }
}
