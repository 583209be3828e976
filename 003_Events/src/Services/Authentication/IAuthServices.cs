namespace Events.Services.Authentication
{
  /// <summary>
  /// Sign-up through Facebook.
  /// </summary>
  public interface IFacebookAuthService : IAuthService
  {
  }

  /// <summary>
  /// Sign-up through Google+.
  /// </summary>
  public interface IGooglePlusAuthService : IAuthService
  {
  }

  /// <summary>
  /// Sign-up through Twitter.
  /// </summary>
  public interface ITwitterAuthService : IAuthService
  {
  }

  /// <summary>
  /// Sign-up through VK.
  /// </summary>
  public interface IVKAuthService : IAuthService
  {
  }
}
