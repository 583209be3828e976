/*
 * Ways a user can log in, with None as the zero default.
 */
namespace Events.Services.Login
{
    public enum LoginType
    {
        None,
        ByName,
        Vkontakte,
        Google,
        Facebook,
        JavascriptSDK,
        Twitter
    }
}
