/*
 * Login contract keyed by conference id: authorize by user name and login type or by user name and
 * pincode, cancel, log out, and query user info and login state. Events report cancellation,
 * completion and logout, and AuthorizationCompleteSubscribe hands back an IDisposable.
 */
using System;

namespace Events.Services.Login
{
    public interface ILoginService
    {
        event EventHandler AuthCancelled;

        event EventHandler AuthorizationComplete;

        event EventHandler LoggedOut;

        IDisposable AuthorizationCompleteSubscribe(EventHandler handler);

        void Authorize(string userName, int conferenceId, LoginType type);

        void Authorize(string userName, string pincode, int conferenceId);

        void CancelAuth();

        void Logout(int conferenceId);

        string DeviceId { get; }

        IUserInfo UserInfo(int conferenceId);

        bool IsLoggedIn(int conferenceId);
    }
}
