/*
 * Signs a user in through Facebook. SignInAsync gets an access token from the base class, then
 * FetchUserAsync asks the Graph API for the user's id and names and turns the JSON into a
 * FacebookUser.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Events.IOC;
using Events.Logging;
using Events.Services.Authentication;
using Newtonsoft.Json;

namespace Events.Android.Services.Authentication
{
	[Implementation (Scope = Scope.Singleton)]
	sealed partial class FacebookAuthService : BaseFacebookAuthService
	{
		private readonly IMvxAndroidCurrentTopActivity _topActivity;
		private readonly AndroidSocialSettingsManager _socialManager;
		private readonly ILogger _logger;

		public FacebookAuthService(IMvxAndroidCurrentTopActivity topActivity, AndroidSocialSettingsManager socialManager, ILogger logger)
		{
			_topActivity = topActivity;
			_socialManager = socialManager;
			_logger = logger;
		}


		async Task<FacebookUser> FetchUserAsync (string accessToken)
		{
			var fields = "id,first_name,last_name";
			var requestUri = string.Format ("https://graph.facebook.com/me?fields={0}&access_token={1}", fields, accessToken); 
			// ConfigureAwait(false) lets the continuation run off the caller's context, since
			// reading the JSON needs no UI thread.
			var json = await AsyncStringRequest.StartNew (requestUri).ConfigureAwait (false);
			var user = JsonConvert.DeserializeObject<FacebookUser> (json);
			return user;
		}


		public override async Task<IAuthUser> SignInAsync ()
		{
			var accessToken = await GetAccessTokenAsync ().ConfigureAwait (false);
			// A null token stops sign-in with InvalidOperationException before any network request
			// is made.
			if (accessToken == null) {
				throw new InvalidOperationException ("access_token is null");
			}

			var user = await FetchUserAsync (accessToken).ConfigureAwait (false);
			return user;
		}
	}
}
