/*
 * Gets or sets the user info stored for a conference id.
 */
using Events.Services.Login;

namespace Events.DAL.Accessors
{
    interface IUsersAccessor
    {
        IUserInfo this[int conferenceId] { get; set; }
    }
}
