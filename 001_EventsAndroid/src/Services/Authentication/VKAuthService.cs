/*
 * Signs a user in through VK with an OAuth2 flow. SignInAsync builds the authenticator, opens its
 * login screen from the current top activity and returns a task that the Completed handler settles
 * later. A failed login fails the task with a shared access-denied exception. On success, a worker
 * thread fetches the profile as XML and completes the task with a VKUser holding the first and
 * last name.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Xml;
using Android.Content;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Events.IOC;
using Events.Services.Authentication;
using Xamarin.Auth;

namespace Events.Android.Services.Authentication
{
	[Implementation(Scope = Scope.Singleton)]
	sealed class VKAuthService : BaseVKAuthService
	{
		/// <summary>
		/// A new one is created on each SignInAsync call, and callers await its Task.
		/// </summary>
		TaskCompletionSource<IAuthUser> _taskSource;

		static Exception AccessDeniedException = new Exception("Access denied");

		public VKAuthService()
		{

		}

		public override Task<IAuthUser> SignInAsync()
		{
			_taskSource = new TaskCompletionSource<IAuthUser>();

			var auth = new OAuth2Authenticator
				(
					Mvx.Resolve<AndroidSocialSettingsManager>().VkAppId, 
					"friends", 
					new Uri("https://oauth.vk.com/authorize"), 
					new Uri("https://oauth.vk.com/blank.html")
				);

			auth.AllowCancel = true;

			auth.Completed += (s, ee) => {
				// Cancel is allowed, so a cancelled login also arrives here as unauthenticated and
				// fails the task.
				if (!ee.IsAuthenticated)
				{
					_taskSource.SetException(AccessDeniedException);
					return;
				}
				else
				{
					Task.Run(() => {
					try {
					var access_token = ee.Account.Properties["access_token"].ToString();
					var id = ee.Account.Properties["user_id"].ToString();
					var doc = new XmlDocument();
					// The profile request is synchronous and runs on a worker thread so the
					// thread that raised Completed is not blocked until the response arrives.
					WebRequest request = WebRequest.Create("https://api.vk.com/method/users.get.xml?&access_token=" + access_token);
					WebResponse response = request.GetResponse();
					System.IO.Stream dataStream = response.GetResponseStream();
					doc.Load(dataStream);
					// If the first_name or last_name node is missing, SelectSingleNode returns
					// null; the exception that follows fails the task through the catch below.
					var str_first_name = doc.SelectSingleNode("response/user/first_name").InnerText;
					var str_last_name = doc.SelectSingleNode("response/user/last_name").InnerText;

					var user = new VKUser{
						FirstName = str_first_name,
						LastName = str_last_name
					};
					_taskSource.SetResult(user);
					} catch (Exception ex) {
						_taskSource.SetException(ex);
					}
					});
				}
			};

			var intent = auth.GetUI (Mvx.Resolve<IMvxAndroidCurrentTopActivity> ().Activity);
			Mvx.Resolve<IMvxAndroidCurrentTopActivity> ().Activity.StartActivity (intent);

			return _taskSource.Task;
		}
	}
}
