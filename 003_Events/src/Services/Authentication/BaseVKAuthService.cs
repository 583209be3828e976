/*
 * Base class for VK sign-in services. It fixes the login type to Vkontakte and, unlike the other
 * base services, returns true for CheckInternetConnection by default. It provides no failure
 * alert. Subclasses implement SignInAsync.
 */
#region Using Directives

using System.Threading.Tasks;
using Events.Services.Login;

#endregion

namespace Events.Services.Authentication
{
  public abstract class BaseVKAuthService : IVKAuthService
  {
    #region IAuthService Members

    public Events.Services.Login.LoginType LoginType
    {
      get
      {
        return LoginType.Vkontakte;
      }
    }

    public virtual bool CheckInternetConnection
    {
      get { return true; }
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
