/*
 * Backs the menu footer. Its logo URL is pushed in by the owning menu view model, and the
 * logo-enabled flag is read from the current conference on each read. Its command opens the
 * website with the same rule as the menu: the configured MenuLogoTarget when set, otherwise the
 * default site URL plus a tracking query in Release builds. ShowWebsiteClicked is true only while
 * the page is being opened.
 */
namespace Events.ViewModels
{
	using System;
	using System.Windows.Input;

	using Cirrious.MvvmCross.ViewModels;
	using Cirrious.MvvmCross.Plugins.WebBrowser;

	using Events.Analytics;
	using Events.AppSettings;
	using Events.AppSettings.Configuration;

	public sealed class MenuFooter : MvxNavigatingObject
	{
		readonly IConferenceManager _conferenceManager;
		readonly IAnalyticsService _analiticsService;
		readonly IAppSettings _appSettings;
		readonly IMvxWebBrowserTask _browserTask;

		bool _showWebsiteClicked;
		string _logoUrl;
		ICommand _showWebsiteCommand;

		internal MenuFooter(IConferenceManager conferenceManager, IAnalyticsService analiticsService, IAppSettings appSettings, IMvxWebBrowserTask browserTask)
		{
			_conferenceManager = conferenceManager;
			_analiticsService = analiticsService;
			_appSettings = appSettings;
			_browserTask = browserTask;
		}

		public bool ShowWebsiteClicked
		{
			get { return _showWebsiteClicked; }
			internal set
			{
				if(_showWebsiteClicked != value)
				{
					_showWebsiteClicked = value;
					RaisePropertyChanged("ShowWebsiteClicked");
				}
			}
		}

		public string LogoUrl
		{
			get { return _logoUrl; }
			// Raises change on every set, even when the value is unchanged, so ConfigureFooter
			// always triggers a refresh.
			internal set {
				_logoUrl = value;
				RaisePropertyChanged("LogoUrl");
			}
		}

		public ICommand ShowWebsiteCommand
		{
			get {
				// Built on first read and reused after that.
				_showWebsiteCommand = _showWebsiteCommand ?? new MvxCommand(ShowWebSite);
				return _showWebsiteCommand;
			}
		}

		public bool LogoEnabled {
			get { return _conferenceManager.CurrentConference.Settings.BravodorLogoEnabled; }
		}

		void ShowWebSite()
		{
			ShowWebsiteClicked = true;
			try
			{
				Uri target;
				if (_conferenceManager.CurrentConference.Settings.MenuLogoTarget == null) {
					_analiticsService.TrackDevSiteOpenedEvent();
					var builder = new UriBuilder(Strings.SideBar_logoURL);
					if (_appSettings.Build == BuildConfiguration.Release) {
						// For conference Id 42 the query is
						// "utm_source=mobile-app&utm_medium=sidemenubanner&utm_campaign=42".
						builder.Query = string.Format("utm_source={0}&utm_medium={1}&utm_campaign={2}", "mobile-app", "sidemenubanner", _conferenceManager.CurrentConference.Id);
					}

					target = builder.Uri;
				} else {
					target = _conferenceManager.CurrentConference.Settings.MenuLogoTarget;
				}

				_browserTask.ShowWebPage(target.ToString());
			}
			finally
			{
				// Runs even if ShowWebPage throws, so the flag never stays set.
				ShowWebsiteClicked = false;
			}
		}
	}
}
