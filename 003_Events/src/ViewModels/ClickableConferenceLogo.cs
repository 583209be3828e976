/*
 * Wraps another conference logo, passing every display property through unchanged and adding a
 * click command. A click records an analytics event, replaces the target link's query with the
 * configured tracking query, and opens the result in the web browser on the main thread.
 */
using System;
using System.Windows.Input;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.UI;
using Cirrious.MvvmCross.Plugins.WebBrowser;
using Cirrious.MvvmCross.ViewModels;
using Events.Analytics;
using Events.Components;
using Events.PlatformBridge;

namespace Events.ViewModels
{
	public sealed class ClickableConferenceLogo : MvxMainThreadDispatchingObject, IConferenceLogo
	{
		private readonly IConferenceLogo _origin;
		private readonly IMvxWebBrowserTask _browserTask;
		private readonly IAnalyticsService _analiticsService;
		private readonly string _trackClickQuery;
        private MvxCommand _clickCommand;

		public ClickableConferenceLogo(IConferenceLogo origin, IMvxWebBrowserTask browserTask, IAnalyticsService analiticsService, string trackClickQuery)
		{
			_origin = origin;
			_browserTask = browserTask;
			_analiticsService = analiticsService;
			_trackClickQuery = trackClickQuery;
		}

		public string BackgroundUrl { get { return _origin.BackgroundUrl; } }
		public string IconUrl { get { return _origin.IconUrl; } }
		public ConferenceLogoType LogoType { get { return _origin.LogoType; } }
		public Uri TargetLink { get { return _origin.TargetLink; } }
		public MvxColor TextColor { get { return _origin.TextColor; } }
		public string Title { get { return _origin.Title; } }
        public string MenuUpperLogoUrl { get { return _origin.MenuUpperLogoUrl; } }

        public ICommand ClickCommand
		{
			get
			{
				// Created once and reused; CanClick keeps it disabled while the wrapped logo has
				// no target link.
				_clickCommand = _clickCommand ?? new MvxCommand(Click, CanClick);
				return _clickCommand;
			}
		}

		private bool CanClick()
		{
			return TargetLink != null;
		}

		private void Click()
		{
            _analiticsService.TrackDevSiteOpenedEvent();
            var builder = new UriBuilder(TargetLink);
            // Setting Query replaces any query already on the link, so a link ending in ?a=1 keeps
            // only the tracking query.
            builder.Query = _trackClickQuery;
		    Dispatcher.RequestMainThreadAction(() => _browserTask.ShowWebPage(builder.Uri.AbsoluteUri));
		}
	}
}
