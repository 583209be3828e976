/*
 * Two permission levels; Initial is zero and so the default.
 */
namespace Events.Services.Login
{
    public enum UserPermissions
    {
        Initial,
        Full
    }
}
