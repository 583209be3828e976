/*
 * Lists three social account types.
 */
namespace Events.PlatformBridge
{
    public enum AccountType
    {
        Facebook,
        Twitter,
        Vkontakte
    }
}
