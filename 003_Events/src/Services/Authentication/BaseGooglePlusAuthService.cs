/*
 * Base class for Google sign-in services. It fixes the login type to Google and returns false for
 * CheckInternetConnection unless a subclass overrides it. It provides no failure alert. Subclasses
 * implement SignInAsync.
 */
#region Using Directives

using System.Threading.Tasks;
using Events.Services.Login;

#endregion

namespace Events.Services.Authentication
{
  public abstract class BaseGooglePlusAuthService : IGooglePlusAuthService
  {
    #region IAuthService Members

    public Events.Services.Login.LoginType LoginType
    {
      get
      {
        return LoginType.Google;
      }
    }

    public virtual bool CheckInternetConnection
    {
      get { return false; }
    }

    public AuthErrorAlert ErrorAlert
    {
      // Null means this service supplies no failure alert.
      get { return null; }
    }

    #endregion

    #region ISingInService Members

    public abstract Task<IAuthUser> SignInAsync();

    #endregion
  }
}
