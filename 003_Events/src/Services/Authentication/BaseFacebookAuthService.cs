/*
 * Base class for Facebook sign-in services. It fixes the login type to Facebook and returns false
 * for CheckInternetConnection unless a subclass overrides it. On failure it supplies an alert
 * built from string resources. Subclasses implement SignInAsync.
 */
#region Using Directives

using System.Threading.Tasks;
using Events.Services.Login;

#endregion

namespace Events.Services.Authentication
{
  public abstract class BaseFacebookAuthService : IFacebookAuthService
  {
    #region IAuthService Members

    public abstract Task<IAuthUser> SignInAsync();

    public LoginType LoginType
    {
      get
      {
        return LoginType.Facebook;
      }
    }

    public virtual bool CheckInternetConnection
    {
      get { return false; }
    }

    public AuthErrorAlert ErrorAlert
    {
      // Builds a new alert on each read.
      get { return new AuthErrorAlert(Strings.Error_authFailedTitle, Strings.Error_facebookAuthFailedMessage); }
    }

    #endregion
  }
}
