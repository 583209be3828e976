using Cirrious.MvvmCross.Community.Plugins.Sqlite;

namespace Events.Services.Login
{
    /// <summary>
    /// The user logged in to one conference; stored one row per conference, keyed by its id.
    /// </summary>
    [GlobalTable("users")]
    public class UserInfo : IUserInfo
    {
        public UserInfo()
        {
        }

        public UserInfo(string userName, string pincode, LoginType loginType, UserPermissions permissions)
        {
            Name = userName;
            Pincode = pincode;
            LoginType = loginType;
            Permissions = permissions;
        }

        [PrimaryKey]
        public int Id { get; set; }

        public string Name { get; set; }

        public string Pincode { get; set; }

        public LoginType LoginType { get; set; }

        public UserPermissions Permissions { get; set; }

        public int ConferenceId { get; set; }
    }
}
