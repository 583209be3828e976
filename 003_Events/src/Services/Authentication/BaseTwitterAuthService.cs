/*
 * Base class for Twitter sign-in services. It reports the Twitter login type, which subclasses may
 * override, unlike the other base services. CheckInternetConnection defaults to false, and the
 * failure alert comes from string resources. Subclasses implement SignInAsync.
 */
#region Using Directives

using System.Threading.Tasks;
using Events.Services.Login;

#endregion

namespace Events.Services.Authentication
{
  public abstract class BaseTwitterAuthService : ITwitterAuthService
  {
    #region IAuthService Members

    public virtual Events.Services.Login.LoginType LoginType
    {
      get
      {
        return LoginType.Twitter;
      }
    }

    public virtual bool CheckInternetConnection
    {
      get { return false; }
    }

    public AuthErrorAlert ErrorAlert
    {
      // Builds a new alert on each read.
      get { return new AuthErrorAlert(Strings.Error_authFailedTitle, Strings.Error_twitterAuthFailedMessage); }
    }

    #endregion

    #region ISingInService Members

    public abstract Task<IAuthUser> SignInAsync();

    #endregion
  }
}
