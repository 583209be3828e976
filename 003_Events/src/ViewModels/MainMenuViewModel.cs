/*
 * Builds the side menu for the current conference: one MenuItem per configured UI component, plus
 * an exit item for preview, browser and multi-event app kinds, with the schedule entry
 * preselected. The constructor requires a current conference. InitFromBundle runs Init (analytics,
 * menu items, footer) and may show a dialog carried in the bundle. An item-changed handler keeps
 * at most one item selected, and that item's name is saved to and restored from the state bundle.
 * After SubscribeGlobalEvents, each UpdateApplied notification rebuilds the menu and branding on
 * the main thread.
 */
namespace Events.ViewModels {
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows.Input;
	using Cirrious.CrossCore;
	using Cirrious.CrossCore.UI;
	using Cirrious.MvvmCross.Plugins.File;
	using Cirrious.MvvmCross.Plugins.WebBrowser;
	using Cirrious.MvvmCross.ViewModels;
	using Events.AppSettings;
	using Events.AppSettings.Configuration;
	using Events.Components;
	using Events.Analytics;
	using Events.DataBindings;
	using Events.Extensions;
	using Events.Navigation;
	using Events.PlatformBridge;
	using Events.Utils;
	using IFileStore = Cirrious.MvvmCross.Plugins.File.IMvxFileStore;

	public class MainMenuViewModel : BaseConferenceViewModel {
		public const string MenuItemRequestTag = "menu_item";

		readonly ItemsObservableCollection<IMenuItem> _menuItems;
		readonly NotificationCenter _notificationCenter;
		readonly IAnalyticsService _analiticsService;
		readonly IConferenceManager _conferenceManager;
		readonly IMvxWebBrowserTask _browserTask;
		readonly IAppSettings _appSettings;
		readonly IPlatformInfo _platformInfo;

		readonly MenuFooter _footer;

		bool _showWebsiteClicked;
		const string selected_menu_item = "selected_menu_item";

		public static class ResourcesNames {
			public const string BackgroundImage = "menu_background";
			public const string ConferenceLogoImage = "menu_logo";
		}

		public static int ScheduleComponentId {
			// Comes from the hash of the schedule component type's full name, not from any
			// configured component id.
			get { return typeof(Components.Impl.ScheduleComponent).FullName.GetHashCode(); }
		}

		public MainMenuViewModel(
			IFileStore fileStore, NotificationCenter notificationCenter, IAnalyticsService analiticsService,
			IConferenceManager conferenceManager, IAppSettings appSettings, IMvxWebBrowserTask browserTask,
			IPlatformInfo platformInfo
		) {
			_appSettings = appSettings;

			_notificationCenter = notificationCenter;
			_analiticsService = analiticsService;
			_conferenceManager = conferenceManager;
			_browserTask = browserTask;
			_platformInfo = platformInfo;
			// Nearly every property here dereferences CurrentConference, so construction fails
			// early instead of on the first binding read.
			if (_conferenceManager.CurrentConference == null) {
				throw new InvalidOperationException("_conferenceManager.CurrentConference is null");
			}

			_menuItems = new ItemsObservableCollection<IMenuItem>();
			// The handler is attached before any item is added, so single selection holds from the
			// first item on.
			_menuItems.ItemChangedEventHandler += MenuItems_ItemChangedEventHandler;

			_footer = new MenuFooter(_conferenceManager, analiticsService, appSettings, browserTask);
		}

		public IAppSettings AppSettings {
			get { return _appSettings; }
		}

		public event EventHandler<MenuItemClickEventArgs> ItemClicked;

		public MenuFooter Footer {
			get { return _footer; }
		}

		void Init() {
			_analiticsService.TrackApplicationWasOpened();
			_analiticsService.TrackApplicationBecomeActive();

			InitializeMenuItems();
			ConfigureFooter();
		}

		string TrackLogoClickQuery {
			get {
				// Only Release builds get the tracking query; every other build gets an empty
				// string.
				if (_appSettings.Build == BuildConfiguration.Release) {
					return string.Format("utm_source={0}&utm_medium={1}&utm_campaign={2}", "mobile-app", "sidemenubanner", _conferenceManager.CurrentConference.Id);
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Hides the base Logo and builds a new object on each read, so raising Logo makes bindings
		/// pick up current conference settings.
		/// </summary>
		public new ClickableConferenceLogo Logo {
			get { return new ClickableConferenceLogo(_conferenceManager.CurrentConference.Settings.Logo, _browserTask, _analiticsService, TrackLogoClickQuery); }
		}

		public string LogoUrl {
			get {
				var menuLogoUrl = _conferenceManager.CurrentConference.Settings.MenuLogoUrl;

				if (!string.IsNullOrEmpty(menuLogoUrl)) {
					// Appends the lower-cased platform name. For example, if the platform prints
					// as Android, "logo" becomes "logo-android". With no menu logo URL configured,
					// a local resource name is used instead.
					return menuLogoUrl + "-" + _platformInfo.Platform.ToString().ToLower();
				}

				return "res:events_logo";
			}
		}

		/// <summary>
		/// Pushes the current LogoUrl into the footer before announcing changes on both objects.
		/// </summary>
		public void ConfigureFooter() {
			_footer.LogoUrl = LogoUrl;
			_footer.RaiseAllPropertiesChanged();
			RaisePropertyChanged("LogoUrl");
		}

		/// <summary>
		/// Pair with UnsubscribeGlobalEvents, which removes the same handler from the same
		/// notification.
		/// </summary>
		public void SubscribeGlobalEvents() {			
			_notificationCenter.AddObserverForNotification(StandartNotificationsList.UpdateApplied, OnUpdateApplied);
		}

		public void UnsubscribeGlobalEvents() {			
			_notificationCenter.RemoveObserver(StandartNotificationsList.UpdateApplied, OnUpdateApplied);
		}

		protected override void InitFromBundle(IMvxBundle parameters) {
			base.InitFromBundle(parameters);
			Init();

			// Only bundles holding a "notification" key show a dialog. A missing title or message
			// stays null, and a missing or unparsable target leaves 0. Only target 1 links
			// confirmation to ShowEditCompanyInfo; any other value shows a dialog with no success
			// callback.
			if (parameters != null && parameters.Data != null && parameters.Data.ContainsKey("notification")) {
				string title;
				parameters.Data.TryGetValue("notification.title", out title);

				string message;
				parameters.Data.TryGetValue("notification.message", out message);

				string target;
				int targetEnumVal = 0;
				if (parameters.Data.TryGetValue("notification.target", out target)) {
					int.TryParse(target, out targetEnumVal);
				}

				var dialog = new Confirmation {
					Title = title,
					Message = message,
					PositiveButtonText = "yep",
					NegativeButtonText = "nope"
				};

				if (targetEnumVal == 1) {
					dialog.SuccessCallback = ShowEditCompanyInfo;
				}

				Mvx.Resolve<IConfirmationService>().ShowConfirmationDialog(dialog);
			}
		}

		void InitializeMenuItems()
		{
			// Select is deferred, so the components are only enumerated inside the main-thread
			// action when AddRange runs.
			var menuItems = _conferenceManager.CurrentConference.Settings.UIComponents.Select(component => new MenuItem(component));

			InvokeOnMainThread(() =>
				{
					// Clearing first makes a rerun after an update replace the items rather than
					// append to them.
					MenuItems.Clear();
					MenuItems.AddRange(menuItems);

					if (AppEnvironment.ApplicationKind
						== ApplicationKind.Preview
						|| AppEnvironment.ApplicationKind
						== ApplicationKind.Browser
						|| AppEnvironment.ApplicationKind
						== ApplicationKind.MultiEvent)
						MenuItems.Add(new ExitMenuItem { });

					// The exact-type check skips the exit item. Setting the schedule item selected
					// goes through the item-changed handler, which clears every other item.
					var selected = MenuItems.Where(i => typeof(MenuItem).Equals(i.GetType())).Cast<MenuItem>().FirstOrDefault(vm => typeof(Components.Impl.ScheduleComponent).Equals(vm.Component.GetType()));
					if (selected != null)
						selected.IsItemSelected = true;

					RaisePropertyChanged(() => MenuItems);
				}
			);
		}

		public IObservableCollection<IMenuItem> MenuItems {
			get { return _menuItems; }
		}
		public ICommand MenuItemClick {
			get { return new MvxCommand<IMenuItem>(ClickItem); }
		}

		void ClickItem(IMenuItem item) {
			// The item's own click command runs before ItemClicked is raised, so listeners see the
			// item's action already started.
			item.MenuButtonClick.Execute(null);
			var itemClicked = ItemClicked;
			if (itemClicked != null) {
				itemClicked(this, new MenuItemClickEventArgs(item));
			}
		}

		public ICommand ShowWebsiteCommand {
			get {
				return new MvxCommand(
					() => {
						// The flag stays true only while the page is being opened; the finally
						// block resets it even if opening throws.
						ShowWebsiteClicked = true;
						try {
							Uri target;
							// With no configured target, the default site URL is used and
							// analytics are recorded; a configured target skips both the analytics
							// event and the tracking query.
							if (_conferenceManager.CurrentConference.Settings.MenuLogoTarget == null) {
								_analiticsService.TrackDevSiteOpenedEvent();
								var builder = new UriBuilder(Strings.SideBar_logoURL);
								if (_appSettings.Build == BuildConfiguration.Release) {
									builder.Query = string.Format("utm_source={0}&utm_medium={1}&utm_campaign={2}", "mobile-app", "sidemenubanner", _conferenceManager.CurrentConference.Id);
								}

								target = builder.Uri;
							} else {
								target = _conferenceManager.CurrentConference.Settings.MenuLogoTarget;
							}

							_browserTask.ShowWebPage(target.ToString());
						} finally {
							ShowWebsiteClicked = false;
						}
					});
			}
		}

		public bool ShowWebsiteClicked {
			get { return _showWebsiteClicked; }
			private set
			{
				if (_showWebsiteClicked != value)
				{
					_showWebsiteClicked = value;
					RaisePropertyChanged(() => ShowWebsiteClicked);
				}
			}
		}

		public MvxColor MenuTextColor {
			get {
				return _conferenceManager.CurrentConference.Settings.MenuTextColor;
			}
		}

		public string ConferenceTitle {
			get { return _conferenceManager.CurrentConference.Settings.Title; }
		}

		public bool BravodorLogoEnabled {
			get { return _conferenceManager.CurrentConference.Settings.BravodorLogoEnabled; }
		}

		public string ConferenceColor {
			get { return _conferenceManager.CurrentConference.Settings.ConferenceColor; }
		}

		public int ConferenceId {
			get { return _conferenceManager.CurrentConference.Id; }
		}

		void MenuItems_ItemChangedEventHandler(object sender, PropertyChangedEventArgs e)
		{
			// Only a change to IsItemSelected that leaves it true triggers the sweep. Clearing the
			// others raises the handler again with false values, which do nothing, so there is no
			// recursion.
			var item = sender as IMenuItem;
			if (item != null 
				&& e.PropertyName == Extensions.NameOf.Property(() => item.IsItemSelected) 
				&& item.IsItemSelected)
			{
				foreach (var menuItem in MenuItems)
				{
					if (!ReferenceEquals(menuItem, item))
						menuItem.IsItemSelected = false;
				}
			}
		}

		public void ShowTimeTable()
		{
			// First throws InvalidOperationException when no MenuItem has ScheduleViewModel as its
			// view model type.
			MenuItems.Where(i => typeof(MenuItem).Equals(i.GetType())).Cast<MenuItem>().First(m => m.Component.ViewModelType.Equals(typeof(ScheduleViewModel))).OnClick();
		}

		public void ShowEditCompanyInfo() {
			// Unlike ShowTimeTable, this does nothing when no networking item exists.
			var menuItem = MenuItems.Where(i => typeof(MenuItem).Equals(i.GetType())).Cast<MenuItem>().FirstOrDefault(m => m.Component.GetType().Equals(typeof(NetworkingComponent)));
			if (menuItem != null) {
				menuItem.OnClick();
			}
		}

		public string BackgroundUrl {
			get { return _conferenceManager.CurrentConference.Settings.Logo.BackgroundUrl; }
		}

		void OnUpdateApplied(object sender, NotificationEventArgs e) {
			// Notifications may arrive off the UI thread, so the rebuild is marshalled to the main
			// thread.
			InvokeOnMainThread(OnTeleportCompleted);
		}

		protected override void SaveStateToBundle(IMvxBundle bundle) {
			if (bundle != null) {
				// Only the name is saved, so on reload the first item with that name is the one
				// selected again.
				var selectedItem = MenuItems.FirstOrDefault(arg => arg.IsItemSelected);
				if (selectedItem != null) {
					bundle.Data[selected_menu_item] = selectedItem.Name;
				}
			}

			base.SaveStateToBundle (bundle);
		}

		protected override void ReloadFromBundle (IMvxBundle state) {
			base.ReloadFromBundle (state);
			// The base runs first. If no current item has the saved name, the selection is left as
			// it is.
			if (state != null && state.Data != null && state.Data.ContainsKey(selected_menu_item)) {
				var selectedItemName = state.Data[selected_menu_item];
				var menuItemToSelect = MenuItems.FirstOrDefault (arg => arg.Name == selectedItemName);

				if (menuItemToSelect != null) {
					menuItemToSelect.IsItemSelected = true;
				}
			}
		}

		public void SetMenuItemSelect ()
		{
			// Here "is" also admits subclasses of MenuItem, unlike the exact-type checks
			// elsewhere. Each item is set true or false by whether its view model type is
			// ScheduleViewModel.
			var menuItems = MenuItems.Where (i => i is MenuItem).Cast<MenuItem> ();
			foreach (var menuItem in menuItems) {
				bool isSelected = menuItem.Component.ViewModelType == typeof(ScheduleViewModel);
				menuItem.IsItemSelected = isSelected;
			}
		}

		void OnTeleportCompleted()
		{
			// The menu is rebuilt before branding properties are raised, and the footer is
			// refreshed last.
			InitializeMenuItems();
			RaisePropertyChanged(() => ConferenceTitle);
			RaisePropertyChanged(() => BravodorLogoEnabled);
			RaisePropertyChanged(() => BackgroundUrl);
			RaisePropertyChanged(() => Logo);
			ConfigureFooter();
		}

		public sealed class MenuItemClickEventArgs : EventArgs {
			/// <summary>
			/// Carries the clicked item to ItemClicked listeners; the item cannot be changed after
			/// construction.
			/// </summary>
			public MenuItemClickEventArgs(IMenuItem item) {
				Item = item;	
			}

			public IMenuItem Item { get; private set; }
		}
	}
}
