/*
 * Plain IAuthUser with settable first and last names, built empty, from two names, or from a
 * single full name.
 */
#region Using Directives

using Newtonsoft.Json;

#endregion

namespace Events.Services.Authentication
{
  public class CommonAuthUser : IAuthUser
  {
    public CommonAuthUser()
    {

    }

    public CommonAuthUser(string firstName, string lastName)
    {
      this.FirstName = firstName;
      this.LastName = lastName;
    }

    /// <summary>
    /// The whole full name goes into FirstName, and LastName stays null.
    /// </summary>
    public CommonAuthUser(string fullName)
    {
      this.FirstName = fullName;
    }
    #region IUser Members

    public string FirstName { get; set; }
    public string LastName { get; set; }

    #endregion
  }
}
