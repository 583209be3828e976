using System;
using System.Threading.Tasks;
using Xamarin.Auth;

namespace Events.Android.Services.Authentication
{
	sealed partial class FacebookAuthService
	{
		/// <summary>
		/// Runs Facebook's OAuth dialog from the top activity. The task gives the access token, or
		/// null when the user cancels or the sign-in fails.
		/// </summary>
		Task<string> GetAccessTokenAsync ()
		{
			var taskSource = new TaskCompletionSource<string> ();
			var auth = new OAuth2Authenticator (
				_socialManager.FbAppId,
				string.Empty,
				new Uri ("https://m.facebook.com/dialog/oauth/"),
				new Uri ("https://www.facebook.com/connect/login_success.html"));
			auth.AllowCancel = true;
			auth.Completed += (sender, e) => {
				if (!e.IsAuthenticated) {
					_logger.Info ("Facebook sign-in was not completed");
					taskSource.TrySetResult (null);
					return;
				}
				taskSource.TrySetResult (e.Account.Properties ["access_token"]);
			};

			var activity = _topActivity.Activity;
			activity.StartActivity (auth.GetUI (activity));
			return taskSource.Task;
		}
	}
}
