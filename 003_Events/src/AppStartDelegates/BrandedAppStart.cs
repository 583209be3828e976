/*
 * Chooses the first screen for a branded conference and passes launch data to it. Start reads the
 * launch configuration through a disposable flow object. It chooses between login and the main
 * menu based on the networking feature, a URL launch, a stored preference and the hint. For URL or
 * notification launches it first copies parameters into one bundle that every navigation call
 * shares. URL data arrives either as a raw launcher string parsed by regex or as keys already in
 * the bundle.
 */
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;
using Events.AppStartDelegates.Configurations;
using Events.Components;
using Events.Conference;
using Events.IOC;
using Events.ViewModels;
using System.Linq;
using Events.Utils;

namespace Events.AppStartDelegates
{
	/// <summary>
	/// The encapsulation of the appstart routine for the branded conference.
	/// </summary>
	[Implementation(Scope = Scope.Prototype)]
	internal sealed class BrandedAppStart : MvxNavigatingObject, IMvxAppStart
	{
		/// <summary>
		/// Filled by the Process methods and ShowLogin, then passed to the single ShowViewModel
		/// call.
		/// </summary>
		private readonly MvxBundle _parametersBundle = new MvxBundle();
		private readonly MvxRequestedBy _requestedBy = new MvxRequestedBy(MvxRequestedByType.AutomatedService, "APPSTART");

		private readonly IAppStartConfiguration _config;
		private readonly IComponentManager _componentManager;
		private readonly IConference _conference;

		/// <summary>
		/// Initializes a new instance of the <see cref="BrandedAppStart"/> class.
		/// </summary>
		/// <param name="config">The external configuration.</param>
		/// <param name="componentManager">The component manager instance.</param>
		/// <param name="conferenceManager">The IConferenceManager instance.</param>
		public BrandedAppStart(IAppStartConfiguration config, IComponentManager componentManager, IConferenceManager conferenceManager)
		{
			_config = config;
			_componentManager = componentManager;
			// The current conference is captured once here; its preference store is queried later
			// in Start.
			_conference = conferenceManager.CurrentConference;
		}

		private bool IsNetworkingEnabled
		{
			get { return _componentManager.IsFeatureEnabled("Networking"); }
		}

		private bool ShouldStartFromLogin
		{
			get
			{
				return (bool)_conference.PreferencesStore.GetPreference("appstart#shouldStartFromLogin", true);
			}
		}

		#region IMvxAppStart implementation

		/// <summary>
		/// Starts the navigation thread by the given hint.
		/// </summary>
		/// <param name="hint">The hint.</param>
		void IMvxAppStart.Start(object hint)
		{
			// A null or differently typed hint falls back to the default, which does not skip the
			// first networking screen.
			var config = hint as BrandedHint ?? BrandedHint.Default;

			using (var flow = AppStartFlowManager.ObtainBrandedFlow(_config))
			{
				// With networking on, a URL launch parses the URL and then shows login. Otherwise
				// login is shown when the preference asks for it and the hint does not skip it,
				// else the main menu. With networking off, the main menu always opens, after
				// copying notification data if there is any.
				if (IsNetworkingEnabled)
				{
					if (flow.StartedFromUrl)
					{
						ProcessUrl();
						ShowLogin(flow.AppStarted);
					}
					else if (ShouldStartFromLogin && !config.IgnoreFirstNetworkingScreen)
					{
						ShowLogin(flow.AppStarted);
					}
					else
					{
						ShowConference();
					}
				}
				else
				{
					if (flow.HasNotification)
					{
						ProcessNotification();
						ShowConference();
					}
					else
					{
						ShowConference();
					}
				}
			}
		}

		#endregion

		#region Core

		private void ProcessNotification()
		{
			// The "notification" key with an empty value marks the bundle as
			// notification-launched, ahead of the copied notification entries.
			_parametersBundle.Data.Add("notification", string.Empty);

			foreach (var pair in _config.Bundle.Data)
			{
				_parametersBundle.Data.Add(pair.Key, pair.Value);
			}
		}

		private void ShowConference()
		{
			ShowViewModelInternal<MainMenuViewModel>();
		}

		private void ShowLogin(bool appStarted)
		{
			_parametersBundle.Data.Add("appStarted", appStarted.ToString());
			ShowViewModelInternal<NetworkingNativeLoginStartViewModel>();
		}

		private void ProcessUrl()
		{
			// A launcher string means the URL arrived raw and must be parsed. Without it, the data
			// is expected as keys already placed in the bundle.
			if (_config.UrlLauncher != null)
			{
				ProcessUrlIos();
			}
			else
			{
				ProcessUrlAndroid();
			}
		}

		private void ProcessUrlAndroid()
		{
			var data = _config.Bundle.Data;
			// Example: with component "networking", action "startup" and "param.token"="x", the
			// bundle gets "token"="x". Replace strips every occurrence of "param.", not only the
			// prefix. Any other component or action adds nothing.
			if (data.ContainsKey("appstart#autologin"))
			{
				var component = data["component"];
				var action = data["action"];

				if ("networking".Equals(component) && "startup".Equals(action))
				{
					var pairs = data.Where(kv => kv.Key.StartsWith("param."))
						.Select(kv => new KeyValuePair<string, string>(kv.Key.Replace("param.", string.Empty), kv.Value));

					foreach (var pair in pairs)
					{
						_parametersBundle.Data.Add(pair.Key, pair.Value);
					}
				}
			}
			else if (data.ContainsKey("appstart#meeting"))
			{
				// Meeting launches read pin, meetingId and conferenceId. The meetingId is stored
				// under "meeting", and the action is fixed to "meetingstatus".
				var pin = data["pin"];
				var meetingId = data["meetingId"];

				_parametersBundle.Data.Add("action", "meetingstatus");
				_parametersBundle.Data.Add("pin", pin);
				_parametersBundle.Data.Add("meeting", meetingId);
				_parametersBundle.Data.Add("conferenceId", data["conferenceId"]);
			}
		}

		private void ProcessUrlIos()
		{
			var source = _config.UrlLauncher;

			var regex = new System.Text.RegularExpressions.Regex(@"^bravodor[0-9]{1,10}://(?<action>\w+)/(?<conferenceId>\d+)/(?<component>\w+)(?<params>[a-zA-Z0-9=?&%]*)$");
			var match = regex.Match(source);

			if (match.Success)
			{
				var component = System.Text.RegularExpressions.RegexUtils.GetValueIfSuccess(match.Groups, "component", default(string));
				var conferenceId = System.Text.RegularExpressions.RegexUtils.GetValueIfSuccess(match.Groups, "conferenceId", default(string));
				var action = System.Text.RegularExpressions.RegexUtils.GetValueIfSuccess(match.Groups, "action", default(string));
				var arguments = System.Text.RegularExpressions.RegexUtils.GetValueIfSuccess(match.Groups, "params", default(string));
				var parametersDict = new Dictionary<string, string>();

				// The query is parsed only if it starts with '?' and is longer than three
				// characters, so "?a=1" is parsed but "?a=" is not. Pieces without exactly one '='
				// are dropped. A repeated key, including one named conferenceId, makes
				// Dictionary.Add throw.
				if (arguments != null && arguments.Length > 3 && arguments.IndexOf('?') == 0)
				{
					arguments = arguments.Substring(1);
					var parameters = arguments.Split('&');

					foreach (var parameter in parameters)
					{
						var pair = parameter.Split('=');
						if (pair.Length == 2)
						{
							parametersDict.Add(pair[0], pair[1]);
						}
					}
				}

				parametersDict.Add("conferenceId", conferenceId);

				// Only a networking startup link copies the collected pairs into the bundle;
				// otherwise they are discarded.
				if ("networking".Equals(component) && "startup".Equals(action))
				{
					foreach (var pair in parametersDict)
					{
						_parametersBundle.Data.Add(pair.Key, pair.Value);
					}
				}
			}
		}

		private void ShowViewModelInternal<TViewModel>() where TViewModel : IMvxViewModel
		{
			// No presentation bundle is passed; _requestedBy marks the request as coming from the
			// automated app start.
			ShowViewModel<TViewModel>(_parametersBundle, null, _requestedBy);
		}

		#endregion
	}
}
