/*
 * Contract for an async sign-in that returns a user, along with its login type, connection-check
 * flag and error alert.
 */
using System.Threading.Tasks;
using Events.Services.Login;

namespace Events.Services.Authentication
{
    public interface IAuthService
    {
        Task<IAuthUser> SignInAsync();

        LoginType LoginType { get; }

        bool CheckInternetConnection { get; }

        AuthErrorAlert ErrorAlert { get; }
    }
}
