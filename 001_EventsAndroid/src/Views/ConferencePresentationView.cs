/*
 * Runs the main conference screen: an activity with a navigation drawer whose header, footer and
 * menu list are bound to MainMenuViewModel, and a page container driven by an
 * InternalConferencePresenter. The presenter is created in each OnStart and registered with the
 * shared ICustomPresenter for MainMenuViewModel, then unregistered in OnStop. It shares the back
 * stack, the drawer views and the drawer-closed callbacks with this activity through the
 * compatibility bridge. While resumed, the activity listens for local "back in conference"
 * broadcasts and for notification intents, and routes each notification by kind to a
 * ConferenceNotificationPresenter. The back stack is written into saved state and replayed on
 * restore, unless the killed flag left by OnDestroy makes OnCreate discard the restore data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Droid;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;
using Com.Lilarcor.Cheeseknife;
using Events.Android.BroadcastReceivers;
using Events.Android.Controls;
using Events.Android.Presentation;
using Events.Android.Services;
using Events.Android.Services.Notifications;
using Events.Android.Services.Notifications.Entities;
using Events.Android.Utils;
using Events.AppSettings;
using Events.Components.CustomNavigation;
using Events.PlatformBridge;
using Events.ViewModels;
using Java.Lang;
using Newtonsoft.Json;
using PushSharp.Client;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Views;
using Events.Android.Misc.BroadcastReceivers;
using Events.Analytics;
using Notification = Events.Android.Services.Notifications.Notification;

namespace Events.Android.Views
{
    /// <summary>
    /// SingleTop means a launch while this activity is already on top arrives in OnNewIntent
    /// instead of creating a second instance; the intent filter lets the OPEN_NOTIFICATION action
    /// start it.
    /// </summary>
    [Activity(Theme = "@style/Theme.Bravodor", LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    [IntentFilter(new[] { "com.quasalia.events.OPEN_NOTIFICATION" }, Categories = new[] { Intent.CategoryDefault })]
    public sealed class ConferencePresentationView : BaseActionBarActivity<MainMenuViewModel>
    {
        // Preference key written as true in every OnDestroy and read in OnCreate; it is only
        // cleared when a non-empty saved bundle is actually discarded, so after a normal cold
        // start it stays true.
        private const string ActivityKilledKey = "MainMenuView#killed";

        // Set when OnCreate drops the restore data, so OnRestoreInstanceState skips the back stack.
        private bool _restoreDiscarded;

        // This stack holds all closing action callbacks
        private readonly Stack<Action<DrawerLayout.DrawerClosedEventArgs>> _onDrawerClosedStack = new Stack<Action<DrawerLayout.DrawerClosedEventArgs>>();

        // Shared state handed to every presenter built in OnStart: it owns the back stack and
        // receives the drawer-closed stack, the drawer views, the view model and the started flag
        // from this activity.
        private readonly InternalConferencePresenter.LegacyCompatibilityBridge _presenterComatibilityBridge = new InternalConferencePresenter.LegacyCompatibilityBridge();

        // Back stack kept in the bridge, so this activity and the presenter see the same stack;
        // its top is the page on screen, which is why NavigateBack pops once before picking the
        // next page.
        private Stack<MvxViewModelRequest> BackStack
        {
            get
            {
                return _presenterComatibilityBridge.BackStack;
            }
        }

        // MvxInflatableView needs an IMvxLayoutInflater, and this activity itself implements one.
        private IMvxLayoutInflater MvxLayoutInflater
        {
            get
            {
                return this;
            }
        }

        // Wired at construction, before any lifecycle call, so callbacks queued through the bridge
        // are drained by OnNavigationDrawerClosed.
        public ConferencePresentationView()
        {
            _presenterComatibilityBridge.OnDrawerClosedStack = _onDrawerClosedStack;
        }

        // Null until the first OnStart; replaced by a new instance on every start.
        private IComponentContainer _internalPresenter;
        private MvxInflatableView _headerView;
        private MvxInflatableView _footerView;
        private IDisposable _inScreenNotificationRegistration;

        // The InjectView fields are filled by Cheeseknife.Inject in OnCreate after SetContentView
        // and are null before that.
        [InjectView(Resource.Id.NavigationDrawer)]
        private DrawerLayout _navigationDrawer;

        [InjectView(Resource.Id.Toolbar)]
        private global::Android.Support.V7.Widget.Toolbar _toolbar;

        [InjectView(Resource.Id.NavigationMenuList)]
        private MvxListView _navigationMenuList;

        [InjectView(Resource.Id.DrawerLayout)]
        private FrameLayout _drawerLayout;

        protected override void OnCreate(Bundle bundle)
        {
            // Screen height in pixels, captured once; each FooterUpdate uses it to size the footer
            // spacer.
            _screenHeight = this.WindowManager.DefaultDisplay.Properties().Size.Height;

            ConfigureWindowFlags();

            // The MvvmCross setup has to be initialized before base.OnCreate runs.
            PreCreate(bundle);

            if (bundle != null && !bundle.IsEmpty)
            {
                if ((bool)Mvx.Resolve<IPreferences>().GetPreference(ActivityKilledKey))
                {
                    // Activity was killed because of it stood too long in the background. We ignore restore data
                    // and forcing new MainMenuView creation because of for our application states 
                    // side-effects - double List<T> items initialization
                    // crash on IMvxViewModelLoader.LoadViewModel attempt during BackStack restoration etc.
                    bundle = null;
                    // Needed because Android still passes the original bundle to
                    // OnRestoreInstanceState even though base.OnCreate got null here.
                    _restoreDiscarded = true;
                    Mvx.Resolve<IPreferences>().PutPreference(ActivityKilledKey, false);
                }
            }

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ConferencePresentationView);

            // Injection must follow SetContentView so the InjectView fields can be found in the
            // inflated layout.
            global::Com.Lilarcor.Cheeseknife.Cheeseknife.Inject(this);

            _presenterComatibilityBridge.DrawerView = _drawerLayout;
            _presenterComatibilityBridge.NavigationDrawer = _navigationDrawer;

            // Receives the possibly nulled bundle, so a discarded restore is treated as a fresh
            // start and also schedules ShowTimeTable.
            PostCreate(bundle);

            // Must follow PostCreate: the adapter's change handler posts FooterUpdate to _handler,
            // which PostCreate creates, and uses the dimensions computed there.
            ConfigureNavigationDrawer();
        }

        protected override void OnStart()
        {
            base.OnStart();

            // A fresh presenter on each start; the back stack survives stop and start because it
            // lives in the shared bridge, not in the presenter.
            _internalPresenter = new InternalConferencePresenter(
                SupportFragmentManager,
                Mvx.Resolve<IMvxViewsContainer>(),
                Mvx.Resolve<IMvxViewModelLoader>(),
                Mvx.Resolve<IViewFactory>(),
                _handler,
                _presenterComatibilityBridge);
            _presenterComatibilityBridge.IsStarted = true;
            // Paired with Unregister in OnStop, so MainMenuViewModel navigation only reaches this
            // activity while it is started.
            Mvx.Resolve<ICustomPresenter>().Register(typeof(MainMenuViewModel), _internalPresenter);

            AndroidUpdateService.RequestUpdate(this);
        }

        private void OnBackgroundNotification(Message msg)
        {
            using (var intent = new Intent(this, GetType())
                                    .PutExtras(msg.Data.GetBundle("extras"))
                                    .SetAction(msg.Data.GetString("action")))
            {
                StartActivity(intent);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // OnAppStarted is set in PostCreate only on a fresh start; it is cleared after one
            // run, so later resumes do not show the timetable again.
            if (OnAppStarted != null)
            {
                OnAppStarted();
                OnAppStarted = null;
            }

            // Each subscription made here is undone in OnPause, keeping event handlers attached
            // only while the activity is resumed.
            ViewModel.SubscribeGlobalEvents();

            ViewModel.ItemClicked += OnViewModelItemClicked;

            // A new receiver each resume; OnPause unregisters it and sets the field to null.
            _backInConferenceReceiver = new ActionBroadcastReceiver(NavigateBack);
            using (var intentFilter = new IntentFilter("local.BackInConference"))
            {
                LocalBroadcastManager.GetInstance(ApplicationContext).RegisterReceiver(_backInConferenceReceiver, intentFilter);
            }

            // The handler is created on the thread running OnResume, so in-screen notification
            // messages are handled on that looper.
            var handler = new Handler(OnInScreenNotification);
            // Listens for both notification actions at priority 101; the returned registration is
            // disposed in OnPause, so notifications only reach this path while resumed.
            _inScreenNotificationRegistration = new ProxyReceiver(handler, true).Register(this, () => NewNotificationFilter(new string[] { "com.quasalia.events.OPEN_NOTIFICATION", "com.quasalia.events.SHOW_NOTIFICATION" }, 101));
        }

        // The message data holds an "extras" bundle carrying the notification kind, the
        // notification bundle and the conference id; both bundles are disposed once processing
        // returns.
        private void OnInScreenNotification(Message message)
        {
            using (message.Data)
            {
                var action = message.Data.GetString("action");
                using (var extras = message.Data.GetBundle("extras"))
                {
                    var kind = (NotificationKind)extras.GetInt("kind");
                    var notificationBundle = extras.GetBundle("notification");
                    var conferenceId = extras.GetInt("conferenceId");

                    ProcessNotification(kind, notificationBundle, conferenceId);
                }
            }
        }

        // The active-conference flag only matters for Favorites and WhatsOn; Simple and Web ignore
        // it, and a kind outside the four cases shows nothing. Example: view model ConferenceId 7
        // and a notification for 7 give true, while the -1 default from OnNewIntent gives false
        // for any real id.
        private void ProcessNotification(NotificationKind kind, Bundle notificationBundle, int conferenceId)
        {
            var isNotificationRelatedToActiveConference = ViewModel.ConferenceId == conferenceId;

            var presenter = new ConferenceNotificationPresenter(_internalPresenter);

            switch (kind)
            {
                case NotificationKind.Simple:
                    var notification = new Notification();
                    notification.SetupFromBundle(notificationBundle);
                    presenter.ShowNotification(notification);
                    break;
                case NotificationKind.Favorites:
                    var favNotification = new FavoriteNotification();
                    favNotification.SetupFromBundle(notificationBundle);
                    presenter.ShowFavoriteNotification(favNotification, isNotificationRelatedToActiveConference);
                    break;
                case NotificationKind.WhatsOn:
                    var whatsOnNotification = new WhatsOnNotification();
                    whatsOnNotification.SetupFromBundle(notificationBundle);
                    presenter.ShowWhatsOn(whatsOnNotification, isNotificationRelatedToActiveConference);
                    break;
                case NotificationKind.Web:
                    var webNotification = new WebNotification();
                    webNotification.SetupFromBundle(notificationBundle);
                    presenter.ShowWebNotification(webNotification);
                    break;
            }
        }

        // Adds every given action to one filter with the given priority; OnResume builds it with
        // two actions at 101.
        private IntentFilter NewNotificationFilter(string[] actions, int priority)
        {
            var intentFilter = new IntentFilter
            {
                Priority = priority,
            };

            foreach (var action in actions)
            {
                intentFilter.AddAction(action);
            }

            return intentFilter;
        }

        protected override void OnPause()
        {
            // Disposed first, so no in-screen notification is handled while the rest of the pause
            // runs.
            _inScreenNotificationRegistration.Dispose();
            ViewModel.UnsubscribeGlobalEvents();

            ViewModel.ItemClicked -= OnViewModelItemClicked;

            if (_backInConferenceReceiver != null)
            {
                LocalBroadcastManager.GetInstance(ApplicationContext).UnregisterReceiver(_backInConferenceReceiver);
                _backInConferenceReceiver = null;
            }
            base.OnPause();
        }

        // Example: with requests A, B, C (C on top), C is popped, then B is popped and shown
        // without animation flag; with one entry or none, the drawer opens instead of navigating.
        private void NavigateBack(Context context, Intent intent)
        {
            if(BackStack.Count() > 1){
                BackStack.Pop(); // Pop current
                _internalPresenter.Show(BackStack.Pop(), false); // Open next
            }
            else
            {
                _navigationDrawer.OpenDrawer(_drawerLayout);
            }
        }

        // Forwards the clicked menu item's id as a local "local.menuItemClicked" broadcast for
        // whatever listens in this process.
        private void OnViewModelItemClicked(object sender, MainMenuViewModel.MenuItemClickEventArgs e)
        {
            using (var broadcastIntent = new Intent("local.menuItemClicked"))
            {
                broadcastIntent.PutExtra("id", e.Item.Id);
                LocalBroadcastManager.GetInstance(this).SendBroadcast(broadcastIntent);
            }
        }

        protected override void OnStop()
        {
            // Mirrors OnStart: the presenter is unregistered and the bridge is told the activity
            // is no longer started.
            base.OnStop();
            Mvx.Resolve<ICustomPresenter>().Unregister(_internalPresenter);
            _presenterComatibilityBridge.IsStarted = false;
        }

        protected override void OnDestroy()
        {
            // Drawer handlers were attached in ConfigureNavigationDrawer; the null check covers a
            // destroy before injection ran.
            if (_navigationDrawer != null)
            {
                _navigationDrawer.DrawerOpened -= OnNavigationDrawerOpened;
                _navigationDrawer.DrawerClosed -= OnNavigationDrawerClosed;
            }

            Mvx.Resolve<IAnalyticsService>().TrackApplicationBecomeInactive();

            PushClient.UnRegister(this);

            base.OnDestroy();

            // Runs after base.OnDestroy: clears the stored selections whose keys end in
            // "#selecteditem" and every host the custom presenter holds.
            Mvx.Resolve<IPreferences>().ClearPreferencesBySuffix("#selecteditem");
            Mvx.Resolve<ICustomPresenter>().ClearHosts();

            // Marks the activity as killed; a later OnCreate with a non-empty saved bundle will
            // discard it and start fresh.
            Mvx.Resolve<IPreferences>().PutPreference(ActivityKilledKey, true);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            if (BackStack.Count > 0)
            {
                // Stack.ToArray lists the top first. Example: bottom A, then B, top C is saved as
                // [C, B, A]. An empty stack writes no key, so restore skips it.
                outState.PutStringArray("backstack", BackStack.ToArray().Select(MvxViewModelRequestExtension.Serialize).ToArray());
            }
        }

        // Android calls this between OnStart and OnPostCreate, so the presenter created in OnStart
        // already exists when the restored top page is shown.
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);

            if (!_restoreDiscarded && savedInstanceState.ContainsKey("backstack"))
            {
                var reqs = savedInstanceState.GetStringArray("backstack").Select(MvxViewModelRequestExtension.DeserializeViewModelRequest);
                // Reversing [C, B, A] pushes A, B, then C, so C ends on top again, matching the
                // saved order.
                foreach (var req in reqs.Reverse())
                {
                    BackStack.Push(req);
                }
                _internalPresenter.Show(BackStack.Peek(), false);
            }
        }

        // Back first goes to the page view model in the container; returning true consumes the key
        // and stops further back handling.
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                var fragment = SupportFragmentManager.FindFragmentById(Resource.Id.PageContainer) as BaseFragmentView;
                
                if (fragment != null && fragment.ViewModel != null)
                {
                    if (fragment.ViewModel.HandleBackButtonPress())
                    {
                        return true;    
                    }
                }
            }

            return base.OnKeyDown(keyCode, e);
        }

        // Back falls through four steps: the page fragment's IBackHandler, a pop inside the
        // presenter, the first exit menu item's command, and only then the default activity
        // behavior.
        public override void OnBackPressed()
        {
            var backHandler = SupportFragmentManager.FindFragmentById(Resource.Id.PageContainer) as IBackHandler;

            if (backHandler != null && backHandler.OnBack())
            {
                return;
            }
            
            if (!_internalPresenter.Pop(null)) // Pop within current fragment manager
            {
                var item = ViewModel.MenuItems.OfType<IExitMenuItem>().FirstOrDefault();
                if (item != null)
                {
                    item.MenuButtonClick.Execute(null);
                }
                else
                {
                    base.OnBackPressed();
                }
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        protected override void OnViewModelSet()
        {
            // The bridge gets the view model before the base class handles it.
            _presenterComatibilityBridge.ViewModel = ViewModel;
            base.OnViewModelSet();
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // A SingleTop relaunch for a notification lands here. Missing extras default to kind 0
            // and conference -1.
            if ("com.quasalia.events.OPEN_NOTIFICATION".Equals(intent?.Action))
            {
                var kind = (NotificationKind)intent.GetIntExtra("kind", 0);
                var notificationBundle = intent.GetBundleExtra("notification");
                var conferenceId = intent.GetIntExtra("conferenceId", -1);
                using (var handler = new Handler())
                {
                    // Posted with zero delay, so processing runs after the current message on this
                    // looper rather than inside OnNewIntent.
                    handler.PostDelayed(() => ProcessNotification(kind, notificationBundle, conferenceId), 0);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Header and footer views are created in ConfigureNavigationDrawer.
                _headerView.Dispose();
                _footerView.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ConfigureNavigationDrawer()
        {
            _headerView = CreateHeaderView();
            _footerView = CreateFooterView();

            MvxAdapterWithChangedEvent adapter;
            // The binding context is registered only while the adapter is constructed, so the
            // adapter picks up this activity's context.
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>((IMvxAndroidBindingContext)BindingContext))
            {
                adapter = new MvxAdapterWithChangedEvent(this)
                {
                    ItemTemplateId = Resource.Layout.MenuItem_Listed
                };
                // Every change to the menu items triggers a new footer spacer calculation.
                adapter.DataSetChanged += OnListChildsModified;
            }

            // Header and footer data contexts follow the view model's Logo and Footer, and the
            // adapter's items follow MenuItems.
            var set = this.CreateBindingSet<ConferencePresentationView, MainMenuViewModel>();
            set.Bind(_headerView).For(v => v.DataContext).To(vm => vm.Logo);
            set.Bind(_footerView).For(v => v.DataContext).To(vm => vm.Footer);
            set.Bind(adapter).For(a => a.ItemsSource).To(vm => vm.MenuItems);
            set.Apply();

            // Header and footer are added as non-selectable before the adapter is set, which older
            // ListView versions require.
            _navigationMenuList.AddHeaderView(_headerView, null, false);
            _navigationMenuList.AddFooterView(_footerView, null, false);

            _navigationMenuList.Adapter = adapter;

            // Brings the page layer to the front and asks the drawer to relayout.
            _drawerLayout.BringToFront();
            _navigationDrawer.RequestLayout();

            _navigationDrawer.DrawerOpened += OnNavigationDrawerOpened;
            _navigationDrawer.DrawerClosed += OnNavigationDrawerClosed;
        }

        private FooterUpdate _currentFooterUpdate;
        // Coalesces bursts of changes: a pending update is cancelled and replaced, so only the
        // last change within 20 ms resizes the footer.
        private void OnListChildsModified(object sender, EventArgs e)
        {
            if (_currentFooterUpdate != null)
            {
                if (!_currentFooterUpdate.Completed)
                {
                    _handler.RemoveCallbacks(_currentFooterUpdate);
                }
                _currentFooterUpdate.Dispose();
                _currentFooterUpdate = null;
            }

            _currentFooterUpdate = new FooterUpdate(_navigationMenuList, _screenHeight, _footerView, _fullFooterHeight, _menuHeaderHeight, _menuItemFullHeight);
            _handler.PostDelayed(_currentFooterUpdate, 20);
        }

        // Relayout on open and hide the soft keyboard so it does not stay over the drawer.
        private void OnNavigationDrawerOpened(object sender, DrawerLayout.DrawerOpenedEventArgs e)
        {
            _navigationDrawer.RequestLayout();
            FindViewById(global::Android.Resource.Id.Content).HideKeyboard();
        }

        private void OnNavigationDrawerClosed(object sender, DrawerLayout.DrawerClosedEventArgs e)
        {
            // Drains the callbacks last-in first-out; each runs once per close, and a callback
            // pushed during draining also runs before the loop ends.
            while (_onDrawerClosedStack.Count > 0)
            {
                _onDrawerClosedStack.Pop().Invoke(e);
            }
        }

        private static Notification _notificationHack;

        public static void SetStartupNotification_Hack(Notification notification)
        {
            _notificationHack = notification;
        }

        // Color.ParseColor throws on a ConferenceColor it cannot parse, so a bad color string
        // fails drawer setup.
        private MvxInflatableView CreateHeaderView()
        {
            var view = new MvxInflatableView(this, MvxLayoutInflater, ViewModel.Logo).Inflate(Resource.Layout.MenuItemHeader);

            using (var drawable = CreateHeaderGradient(Color.ParseColor(ViewModel.ConferenceColor)))
            {
                global::Android.Views.ViewExtensions.SetBackground(view, drawable);
            }

            var image = view.FindViewById<ImageView>(Resource.Id.ic_listedview_content);
            // The header image is limited to a square of navigation_drawer_header_image_size
            // pixels.
            image.SetMaxHeight(Resources.GetDimensionPixelSize(Resource.Dimension.navigation_drawer_header_image_size));
            image.SetMaxWidth(Resources.GetDimensionPixelSize(Resource.Dimension.navigation_drawer_header_image_size));

            var text = view.FindViewById<ImageView>(Resource.Id.tv_listview_content);
            text.SetMaxHeight(Resources.GetDimensionPixelSize(Resource.Dimension.navigation_drawer_header_menu_item_height));
            // 280 is passed as dp and converted to pixels.
            text.SetMaxWidth((int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 280, Resources.DisplayMetrics));

            return view;
        }

        private MvxInflatableView CreateFooterView()
        {
            var view = new MvxInflatableView(this, MvxLayoutInflater, ViewModel.Footer).Inflate(Resource.Layout.MenuItemFooter);

            var image = view.FindViewById<ImageView>(Resource.Id.ic_listedfooter_content);
            image.SetMaxHeight(Resources.GetDimensionPixelSize(Resource.Dimension.navigation_drawer_footer_image_size));
            image.SetMaxWidth(Resources.GetDimensionPixelSize(Resource.Dimension.navigation_drawer_footer_image_max_size));
            
            return view;
        }

        // Builds a left-to-right, two-stop gradient from ColorUtils.Blur of the base color at .2f
        // to ColorUtils.Blend of that tinted color.
        private Drawable CreateHeaderGradient(Color baseColor)
        {
            var tintedColor = ColorUtils.Blur(baseColor, .2f);

            var colors = new[]
            {
                tintedColor.ToArgb(),
                ColorUtils.Blend(tintedColor).ToArgb()
            };

            return new GradientDrawable(GradientDrawable.Orientation.LeftRight, colors);
        }

        #region Preparation

        private void ConfigureWindowFlags()
        {
            // Before Lollipop these flags are not set and the window keeps its default system bar
            // handling.
            if ((int)Build.VERSION.SdkInt < (int)BuildVersionCodes.Lollipop) return;

            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Window.AddFlags(WindowManagerFlags.LayoutInScreen);
        }

        private void PostCreate(Bundle bundle)
        {
            // All three heights are in pixels. Example: max image 48, margin 8 and padding 4 give
            // 48 + 16 + 8 = 72.
            _fullFooterHeight =
                Resources.GetDimension(Resource.Dimension.navigation_drawer_footer_image_max_size) +
                Resources.GetDimension(Resource.Dimension.navigation_drawer_footer_image_margin_top) * 2 +
                Resources.GetDimension(Resource.Dimension.navigation_drawer_footer_padding_bottom) * 2;

            // One row's height is the icon size plus the divider, which FooterUpdate multiplies by
            // the row count.
            _menuItemFullHeight =
                Resources.GetDimension(Resource.Dimension.navigation_drawer_image_size) +
                Resources.GetDimension(Resource.Dimension.layout_drawer_list_divider_size);

            _menuHeaderHeight = Resources.GetDimension(Resource.Dimension.navigation_drawer_header_menu_item_height);

            // Enable support action-bar
            SetSupportActionBar(_toolbar);

            // The toolbar becomes the action bar but stays hidden, and the window background is
            // removed.
            SupportActionBar.Hide();
            Window.SetBackgroundDrawable(null);

            _navigationDrawer.SetDrawerShadow(Resource.Drawable.navdrawershadow, (int)GravityFlags.Start);

            // Enable elevation for pages
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop)
            {
                // The negative top margin of the status bar height pulls the page layer up under
                // the status bar, which the LayoutInScreen flag allows.
                _drawerLayout.Elevation = 30f;

                var lp = _drawerLayout.LayoutParameters as ViewGroup.MarginLayoutParams;
                int resourceId = Resources.GetIdentifier("status_bar_height", "dimen", "android");
                if (resourceId > 0)
                {
                    int statusBarHeight = Resources.GetDimensionPixelSize(resourceId);
                    lp.TopMargin = -statusBarHeight;
                }
                
                _drawerLayout.LayoutParameters = lp;
            }

            // Init handler for posting delayed view update
            _handler = new Handler();

            // Only a fresh start, including a discarded restore, schedules the timetable for the
            // first OnResume.
            if (bundle == null)
            {
                OnAppStarted = ViewModel.ShowTimeTable;
            }
        }

        // Main-looper handler for posting FooterUpdate runnables; created in PostCreate.
        private Handler _handler;

        private void PreCreate(Bundle bundle)
        {
            MvxAndroidSetupSingleton
                .EnsureSingletonAvailable(ApplicationContext)
                .EnsureInitialized();
        }

        #endregion

        #region Handling

        // One-shot action run and cleared by the first OnResume.
        private Action OnAppStarted;
        private BroadcastReceiver _backInConferenceReceiver;

        #endregion

        #region UI

        // Pixel measurements gathered in OnCreate and PostCreate and handed to each FooterUpdate.
        private float _fullFooterHeight;
        private float _screenHeight;
        private float _menuItemFullHeight;
        private float _menuHeaderHeight;

        // Runnable posted on _handler; Completed tells OnListChildsModified whether the update
        // already ran or must be removed first.
        private class FooterUpdate : Java.Lang.Object, IRunnable
        {
            private readonly MvxListView _navigationMenuList;
            private readonly float _screenHeight;
            private readonly View _footerView;
            private readonly float _footerHeight;
            private readonly float _menuItemFullHeight;
            private readonly float _menuHeaderHeight;

            public FooterUpdate(MvxListView navigationMenuList, float screenHeight, View footerView, float footerHeight, float headerHeight, float menuItemFullHeight)
            {
                _navigationMenuList = navigationMenuList;
                _screenHeight = screenHeight;
                _footerHeight = footerHeight;
                _footerView = footerView;
                _menuItemFullHeight = menuItemFullHeight;
                _menuHeaderHeight = headerHeight;
            }

            public bool Completed { get; private set; }

            public void Run()
            {
                // Count includes the header and footer views. Example: screen 1920, Count 8 gives
                // 6 items; header 150 plus 6 × 120 gives 870; free space 1920 − 870 − footer 200 −
                // delta 45 = 805 px.
                if (_navigationMenuList?.Count > 0)
                {
                    // Exclude header and footer from items count
                    var itemsCount = _navigationMenuList.Count - 2;

                    // Calc current height for content view
                    var busyHeight = _menuHeaderHeight + itemsCount * _menuItemFullHeight;

                    // Calc free height of screen
                    var freeHeight = _screenHeight - busyHeight - _footerHeight - _additionalFooterDelta;

                    // Set computed height to footer as spacer
                    var footerSpacer = _footerView.FindViewById(Resource.Id.NavDrawerContentSpacer);
                    // The spacer fills the free space so the footer sits at the bottom; a negative
                    // or zero result becomes 1 px.
                    footerSpacer.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, freeHeight > 0 ? (int)freeHeight : 1);
                }
                Completed = true;
            }

            /// <summary>
            /// Computed once per process: 15 dp for the Hub kind, otherwise 5 dp, converted with
            /// the application's display metrics.
            /// </summary>
            private static readonly float _additionalFooterDelta =
                TypedValue.ApplyDimension(ComplexUnitType.Dip,
                    AppEnvironment.ApplicationKind == ApplicationKind.Hub ? 15 : 5,
                    Application.Context.Resources.DisplayMetrics);
        }

        #endregion
    }
}
