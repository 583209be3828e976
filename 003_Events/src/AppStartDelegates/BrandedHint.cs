/*
 * Immutable hint for the branded app start. When the flag is set, a networking start without a URL
 * opens the main menu instead of login.
 */
namespace Events.AppStartDelegates
{
	public sealed class BrandedHint
	{
		private readonly bool _ignoreFirstNetworkingScreen;

		public BrandedHint(bool ignoreFirstNetworkingScreen)
		{
			_ignoreFirstNetworkingScreen = ignoreFirstNetworkingScreen;
		}

		public bool IgnoreFirstNetworkingScreen
		{
			get { return _ignoreFirstNetworkingScreen; }
		}

		internal static readonly BrandedHint Default = new BrandedHint(false);
	}
}
