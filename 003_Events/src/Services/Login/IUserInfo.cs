/*
 * Per-conference user record: id, name, pincode, login type and permission level.
 */
namespace Events.Services.Login
{
    public interface IUserInfo
    {
        int Id { get; }

        string Name { get; }

        string Pincode { get; }

        LoginType LoginType { get; }

        UserPermissions Permissions { get; }

        int ConferenceId { get; }
    }
}
