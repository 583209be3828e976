/*
 * Maps each conference id to at most one stored user, opening a new SQLite connection for every
 * read or write. The row's primary key is the conference id itself, so storing a user overwrites
 * the previous one for that conference.
 */
using System.Linq;
using Events.Services;
using Events.Services.Login;

namespace Events.DAL.Accessors
{
    /// <summary>
    /// Keeps the user of each conference in the application database; setting null logs out.
    /// </summary>
    internal sealed class UserInfoAccessorSQLite : IUsersAccessor
    {
        private readonly ISQLiteConnectionProvider _connectionProvider;

        public UserInfoAccessorSQLite(ISQLiteConnectionProvider connectionProvider)
        {
            _connectionProvider = connectionProvider;
        }

        public IUserInfo this[int conferenceId]
        {
            get
            {
                // Gives null when no user is stored for the conference.
                using (var connection = _connectionProvider.Create(App.Context))
                    return connection.Table<UserInfo>().Where(u => u.Id == conferenceId).FirstOrDefault();
            }
            set
            {
                using (var connection = _connectionProvider.Create(App.Context))
                {
                    if (value == null)
                    {
                        // Deletes by primary key, which is the conference id.
                        connection.Delete<UserInfo>(conferenceId);
                        return;
                    }
                    // A new UserInfo is built, so only the name, pincode, login type and
                    // permissions of the given value are kept; Id and ConferenceId both take the
                    // conference id.
                    connection.InsertOrReplace(new UserInfo(value.Name, value.Pincode, value.LoginType, value.Permissions)
                    {
                        Id = conferenceId,
                        ConferenceId = conferenceId
                    });
                }
            }
        }
    }
}
