/*
 * Serves the calls that script running in a UniversalWebView makes into the app: login, conference
 * data, preferences, local notifications, meetings, navigation and the navigation bar. Every
 * service is resolved from the Mvx container as fields initialise, so all of them must be
 * registered before an instance is built. Title and button changes go to the web view's view
 * model. Button changes are posted to the activity's main looper by InvokeActionOnCurrentWebView,
 * so they apply after the call returns. Logout, ConfirmGotoMainScreen and UploadProfilePhoto block
 * the calling thread with RunSync until the dialog or upload completes.
 */
using System;
using Android.Support.V4.App;
using Android.Widget;
using Cirrious.MvvmCross.ViewModels;
using Events.Android.Misc.Networking;
using Events.Android.Services.Notifications;
using Events.Android.Views;
using Events.Components.Impl;
using Events.Conference;
using Events.DAL;
using Events.Domain;
using Events.Domain.Entities;
using Events.Logging;
using Events.Navigation;
using Events.PlatformBridge;
using Events.Services.Login;
using Events.Utils;
using Events.Utils.Threading;
using Events.ViewModels;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid;
using Android.OS;
using Android.App;
using Org.Json;
using System.IO;
using Newtonsoft.Json;

namespace Events.Android.UniversalComponent
{
	internal class JavascriptSDKProvider : MvxNavigatingObject, IJavascriptSDKProvider
	{
		private readonly UniversalWebView _universalWebView;
		private readonly ILogger _logger = LoggerFactory.Create ("JavascriptSDKProvider");
		/// <summary>
		/// These resolve when the instance is constructed, so the Mvx container must already hold
		/// every listed service.
		/// </summary>
		private readonly IPreferences _preferences = Mvx.Resolve<IPreferences> ();
		private readonly ILoginService _loginService = Mvx.Resolve<ILoginService> ();
		private readonly IAlertService _alertService = Mvx.Resolve<IAlertService> ();
		private readonly IConferenceManager _confManager = Mvx.Resolve<IConferenceManager> ();
		private readonly IMeetingAccessor _meetingAccessor = Mvx.Resolve<IMeetingAccessor> ();
		private readonly IMvxAndroidGlobals _androidGlobals = Mvx.Resolve<IMvxAndroidGlobals> ();
		private readonly IConfirmationService _confirmationService = Mvx.Resolve<IConfirmationService>();
		private readonly INotificationsScheduler _notificationsScheduler = Mvx.Resolve<INotificationsScheduler>();

		public JavascriptSDKProvider (UniversalWebView universalWebView)
		{
			_universalWebView = universalWebView;
		}

		public void Exit ()
		{
			BackNavigation.CreateAction().Invoke();
		}

		public void SetTitle (string title)
		{
			// Set directly, not posted to the UI thread like the button setters.
			_universalWebView.ViewModel.Title = title;
		}

		public void Authorize (int conferenceId, string username)
		{
			_loginService.Authorize (username, conferenceId, LoginType.JavascriptSDK);
		}

		public void AuthorizeWithPin (string username, string pincode, int conferenceId)
		{
			// Logs in with the pin when there is no session for the conference or the session's
			// permissions are below Full; a Full session is left as it is.
			if (!_loginService.IsLoggedIn (conferenceId) ||
			    _loginService.IsLoggedIn (conferenceId) &&
			    _loginService.UserInfo (conferenceId).Permissions < UserPermissions.Full)
			{
				_loginService.Authorize (username, pincode, conferenceId);
			}
		}

		public void ShowToast (string message)
		{
			global::Android.Widget.Toast.MakeText (_androidGlobals.ApplicationContext, message, ToastLength.Long).Show ();
		}

		public void PostNotificationDelayed (string title, string message, int target, long delaySeconds)
		{
			// Both scheduling entry points reduce to an absolute UTC time; a delay of 90 fires 90
			// seconds after this call.
			var absuluteTime = DateTime.UtcNow.AddSeconds (delaySeconds);
			ScheduleNotification (title, message, target, absuluteTime);
		}

		public void PostNotificationAtTime (string title, string message, int target, long unixTimestamp)
		{
			// Seconds since the Unix epoch, taken as UTC.
			var utcTime = DateTimeExt.UnixEpochUtc.AddSeconds (unixTimestamp);
			ScheduleNotification (title, message, target, utcTime);
		}

		public string GetUserInfo (int conferenceId)
		{
			// Script receives null, not an empty object, when nobody is logged in for the
			// conference.
			string json = null;

			if (_loginService.IsLoggedIn (conferenceId))
			{
				string username = _loginService.UserInfo (conferenceId).Name;
				var userId = _loginService.UserInfo (conferenceId).Id;
				// Produces an object such as {"username":"…","userId":…}.
				var jsonObj = new JSONObject ();
				jsonObj.Put ("username", username);
				jsonObj.Put ("userId", userId);
				json = jsonObj.ToString ();
			}
			return json;
		}

		public string GetCurrentConferenceId ()
		{
			// Returns the id as text, or null while no conference is open.
			if (_confManager.IsConferenceOpened)
			{
				var currentConference = _confManager.CurrentConference;
				return currentConference.Id.ToString ();
			}
			return null;
		}

		public string GetCurrentConferenceTitle ()
		{
			var currentConference = _confManager.CurrentConference;
			// Null when there is no current conference.
			return currentConference?.Settings.Title;
		}

		public string GetBaseUrl ()
		{
			// Expects a current conference; this call does not check for one.
			return _confManager.CurrentConference.Context.ServerSettings.NetworkingUri.AbsoluteUri;
		}

		public string GetEventTimeZoneOffset ()
		{
			var offset = _confManager.CurrentConference.Settings.LocalTimeOffset;
			// Formats the offset as sign, two digits and 00: 3 gives +0300, -5 gives -0500, and 0
			// gives +0000 because Math.Sign(0) is not negative.
			return string.Format ("{0}{1:00}00", Math.Sign (offset) < 0 ? "-" : "+", Math.Abs (offset));
		}

		public string GetPreference (string name)
		{
			return _preferences.GetPreference (name).Value;
		}

		public void SavePreference (string name, string value)
		{
			_preferences.PutPreference (name, value);
		}

		public void ToMainScreen ()
		{
			// A NetworkingLoginView is finished here and then still goes through the next check,
			// which shows the main menu unless the activity is also a ModalView.
			if (_universalWebView.Activity is NetworkingLoginView)
			{
				_universalWebView.Activity.Finish ();
			}

			if (_universalWebView.Activity is ModalView)
			{
				_universalWebView.Activity.Finish ();
				// If the app has not been started, Mvx starts it; otherwise the package's launch
				// intent brings the app's entry screen back.
				if (!_universalWebView.IsAppStarted)
				{
					Mvx.Resolve<IMvxAppStart> ().Start (null);
				}
				else
				{
					var activity = _universalWebView.Activity;
					using (var intent = activity.PackageManager.GetLaunchIntentForPackage (activity.PackageName))
					{
						activity.StartActivity (intent);
					}
				}
			}
			else
			{
				this.NewViewModelRequestBuilder<MainMenuViewModel> ().WithPresentationFlag ("SHOW_FIRST_SCREEN").Show ();
			}
		}

		public bool Logout (int conferenceId)
		{
			// RunSync blocks this thread until the user answers; logout happens only on a positive
			// answer, and the answer is returned to script.
			bool isReallyNeedToLogout =
				new AsyncOperation<bool>(
					() =>
						_confirmationService.ShowConfirmationDialogAsync (Strings.Auth_logoutConfirmTitle,
							Strings.Auth_logoutConfirmMessage,
							Strings.Auth_logoutYes,
							Strings.Auth_logoutNo)).RunSync ();

			if (isReallyNeedToLogout)
			{
				_logger.Debug ("Logout");
				_loginService.Logout (conferenceId);
			}

			return isReallyNeedToLogout;
		}

		public void ConfirmGotoMainScreen (string title, string text, string positiveButton, string negativeButton)
		{
			new AsyncOperation<bool>(
				() =>
					_confirmationService.ShowConfirmationDialogAsync (title, text, positiveButton, negativeButton))
				.RunSync ();
		}

		public void SetLeftButtonEnabledState (bool enabled) =>
			InvokeActionOnCurrentWebView (vm => vm.LeftButtonEnabled = enabled);

		public void SetRightButtonEnabledState (bool enabled) => 
			InvokeActionOnCurrentWebView (vm => vm.RightButtonEnabled = enabled);

		public void SetLeftButtonVisibilityState (bool visible) =>
			InvokeActionOnCurrentWebView (vm => vm.LeftButtonVisible = visible);

		public void SetRightButtonVisibilityState (bool visible) =>
			InvokeActionOnCurrentWebView (vm => vm.RightButtonVisible = visible);

		/// <summary>
		/// Image names are mapped by ConvertImageToWebViewImageType; any unlisted name becomes
		/// ArrowLeft.
		/// </summary>
		[Obsolete ("Use SetLeftButtonImageType")]
		public void SetLeftButtonImage (string image) =>
			SetLeftButtonImageType ((int)ConvertImageToWebViewImageType (image));

		[Obsolete ("Use SetLeftButtonImageType")]
		public void SetRightButtonImage (string image) =>
			SetRightButtonImageType ((int)ConvertImageToWebViewImageType (image));

		public void SetLeftButtonImageType(int type)
		{
			// Maps the script code before posting: 0 is ArrowLeft, 1 is Close, 2 is Share, and any
			// other value is ArrowLeft.
			var imageType = GetImageType (type);
			InvokeActionOnCurrentWebView (vm =>
			{
				// Every left-button setter switches BackAction to Custom; on the right only
				// SetRightButtonImageType does, while the text and icon setters leave it
				// unchanged.
				vm.BackAction = (int)WebViewBackAction.Custom;
				vm.LeftButtonType = (int)NavbarButtonType.Image;
				vm.LeftButtonImageType = imageType;
			});
		}

		public void SetRightButtonImageType (int type)
		{
			var imageType = GetImageType (type);
			InvokeActionOnCurrentWebView (vm =>
			{
				vm.BackAction = (int)WebViewBackAction.Custom;
				vm.RightButtonType = (int)NavbarButtonType.Image;
				vm.RightButtonImageType = imageType;
			});
		}

		public void SetLeftButtonText (string text)
		{
			InvokeActionOnCurrentWebView (vm =>
			{
				vm.BackAction = (int)WebViewBackAction.Custom;
				vm.LeftButtonType = (int)NavbarButtonType.Text;
				vm.LeftButtonText = text;
			});
		}

		public void SetRightButtonText (string text)
		{
			InvokeActionOnCurrentWebView (vm =>
			{
				vm.RightButtonType = (int)NavbarButtonType.Text;
				vm.RightButtonText = text;
			});
		}

		public void SetLeftButtonIcon (string icon)
		{
			InvokeActionOnCurrentWebView(vm =>
			{
				vm.BackAction = (int)WebViewBackAction.Custom;
				vm.LeftButtonType = (int)NavbarButtonType.Icon;
				// The icon name goes into the same LeftButtonText property that SetLeftButtonText
				// uses; only LeftButtonType differs.
				vm.LeftButtonText = icon;
			});
		}

		public void SetRightButtonIcon (string icon)
		{
			InvokeActionOnCurrentWebView(vm =>
			{
				vm.RightButtonType = (int)NavbarButtonType.Icon;
				vm.RightButtonText = icon;
			});
		}

		public void ToLastScreen ()
		{
			// ToLastScreen and Close behave the same; both go through CloseInternal.
			CloseInternal ();
		}

		public void ShowMenu ()
		{
			ShowViewModel<MainMenuViewModel> ();
		}

		public void ShowRegisteredToast ()
		{
			// The message is posted to the main looper and shown after 500 ms, so it reaches the
			// UI thread whichever thread calls this.
			using (var looperHandler = new Handler (Looper.MainLooper))
			{
				looperHandler.PostDelayed (() => _alertService.ShowMessage (Strings.Message_successful_registration, MessageType.Ok), 500);
			}
		}

		public void CreateMeeting (int id, int profileToId, string timeString, int status)
		{
			// CreateMeeting and UpdateMeeting are identical; both hand a new entity to
			// CreateOrUpdate.
			CreateOrUpdateMeetingInternal (id, profileToId, timeString, status);
		}

		public void UpdateMeeting (int id, int profileToId, string timeString, int status)
		{
			CreateOrUpdateMeetingInternal (id, profileToId, timeString, status);
		}

		public void DeleteMeeting (int id)
		{
			var meeting = _meetingAccessor.GetById (id);
			_meetingAccessor.Delete (meeting);
		}

		public void Close ()
		{
			CloseInternal ();
		}

		public MeetingEntity[] GetAllMeetings ()
		{
			return _meetingAccessor.All ().ToArray ();
		}

		public void CustomAlert (string title, string message)
		{
			_alertService.Show (title, message);
		}

		public string UploadProfilePhoto(int eventId, string pinCode)
		{
			// Blocks until the photo is picked and uploaded, then returns the result as
			// Json.NET-serialised JSON, or null when the result is null.
			var result = new AsyncOperation<IProfileImages>(async () =>
			{
				var selecter = new ProfilePhotoSelect(_universalWebView.Activity);
				return await selecter.SelectAndUploadAsync(eventId, pinCode);
			}).RunSync ();

			return result != null ? JsonConvert.SerializeObject(result) : null;
		}

		private void CreateOrUpdateMeetingInternal (int id, int profileToId, string timeString, int status)
		{
			// status is cast straight to ContactNetworkingStatus, so script must send that enum's
			// numeric values.
			MeetingEntity meeting = new MeetingEntity()
			{
				Id = id, InvitedId = profileToId, SuggestedTimeString = timeString, Status = (ContactNetworkingStatus)status
			};
			_meetingAccessor.CreateOrUpdate (meeting);
		}

		private void ScheduleNotification (string title, string message, int target, DateTime time)
		{
			var n = new ScheduledNotification
			{
				Id = -1,
				Title = title,
				Message = message,
				Target = target,
				TimeUtc = time
			};

			_notificationsScheduler.ScheduleNotification(n);
		}

		[Obsolete ("Delete with SetLeftButtonImage and SetRightButtonImage")]
		private WebViewImageType ConvertImageToWebViewImageType (string image)
		{
			switch (image)
			{
				case "backArrow.png":
					return WebViewImageType.ArrowLeft;
				case "browser_search.close.png":
					return WebViewImageType.Close;
				case "global.navigation.menu_icon.png":
					return WebViewImageType.ArrowLeft;
				default:
					return WebViewImageType.ArrowLeft;
			}
		}

		private WebViewImageType GetImageType(int jsType)
		{
			switch (jsType)
			{
				case 0:
					return WebViewImageType.ArrowLeft;
				case 1:
					return WebViewImageType.Close;
				case 2:
					return WebViewImageType.Share;
				default:
					return WebViewImageType.ArrowLeft;
			}
		}

		private void CloseInternal ()
		{
			var activity = _universalWebView.Activity;
			Console.WriteLine ("webViewActivity type is {0}", activity.GetType ());
			// Modal and networking-login hosts are finished, and the app is started if it wasn't
			// yet; any other host navigates back with ShouldShowTimetable set to true in the
			// bundle.
			if (activity is ModalView || activity is NetworkingLoginView)
			{
				_universalWebView.Activity.Finish ();
				if (!_universalWebView.IsAppStarted) //  if we opened this webview not from homescreen
				{
					Mvx.Resolve<IMvxAppStart> ().Start (null);
				}
			}
			else
			{
				var b = new MvxBundle();
				b.Data.Add ("ShouldShowTimetable", "true");
				BackNavigation.CreateAction (b).Invoke();
			}
		}

		private void InvokeActionOnCurrentWebView (Action<UniversalWebViewModel> action)
		{
			// The handler uses the activity's main looper; the view model is read only when the
			// posted action runs, not when the setter was called.
			using (var looperHandler = new Handler (_universalWebView.Activity.MainLooper))
			{
				looperHandler.Post (() => action.Invoke (_universalWebView.ViewModel));
			}
		}
	}
}
