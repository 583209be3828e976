/*
 * Contract exposing a signed-in user's first and last name.
 */
namespace Events.Services.Authentication
{
    public interface IAuthUser
    {
        string FirstName { get; }

        string LastName { get; }
    }
}
