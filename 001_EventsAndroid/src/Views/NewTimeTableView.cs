/*
 * Renders a timetable fragment that lays events out as location columns against time rows. A
 * vertical scroll view and a snapping horizontal scroll view move a ScheduleViewNew content view,
 * and each scroll event shifts that view's viewport rectangle so drawing follows the visible area.
 * Column width comes from the location count and screen width, and SetupContent plus
 * SetupLocations size the content and the header row from the view model. Scroll position is saved
 * to preferences in OnPause and restored in OnResume, once immediately and again after layout.
 * While resumed, it listens for data-reload and volume notifications and for a local menu
 * broadcast, and the menu broadcast decides whether downloaded updates are applied.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Events.Android.Controls;
using Events.Android.Services;
using Events.Analytics;
using Events.PlatformBridge;
using Events.Services;
using Events.ViewModels;
using Object = Java.Lang.Object;
using Events.Utils;
using Color = Android.Graphics.Color;

namespace Events.Android.Views
{
    [Register ("events.android.views.NewTimeTableView")]
	internal sealed class NewTimeTableView : BaseFragmentView<TimetableViewModel>, Cirrious.MvvmCross.Binding.Droid.Views.IMvxLayoutInflater, IBindingInflater
    {
        public const string LTAG = "NewTimeTableView";

        /// <summary>
        /// Bound to the looper of the thread that constructs the fragment, the UI thread.
        /// Background tasks post their UI work through it.
        /// </summary>
        private readonly Handler _uiHandler = new Handler();
        
        private LocalBroadcastReceiver _localReceiver;
        /// <summary>
        /// Set when a menu item other than the schedule is clicked. While true,
        /// ApplyUpdateIfDownloaded does not apply downloaded updates.
        /// </summary>
        private bool _otherMenuItemClicked;

        public LayoutInflater LayoutInflater { get { return Activity.LayoutInflater; } }

        public bool UseActiveLoad { get; set; }

        public bool CalculateInBackground { get; set; }

        private ScrollViewWithScrolledEvent ScrollView;

        /// <summary>
        /// Makes the viewport span 1.6 screen widths, starting 0.4 width before the scroll offset.
        /// Example: width 1000 and t 3000 give Left 2600 and Right 4200, so content on both sides
        /// of the screen is covered. Top and Bottom are reassigned unchanged.
        /// </summary>
        private void RecalculateX(int t)
        {
            if (ContentView != null && ContentView.Viewport != null)
            {
                int width = Activity.Resources.DisplayMetrics.WidthPixels;
                t -= (int)Math.Round(width * 0.4);
                ContentView.Viewport.Left = t;
                ContentView.Viewport.Right = t + (int)(width * 1.6);
                ContentView.Viewport.Top = ContentView.Viewport.Top;
                ContentView.Viewport.Bottom = ContentView.Viewport.Bottom;
                ContentView.Update();
            }
        }

        /// <summary>
        /// OnPause writes the horizontal position (an item index or a pixel offset) and the
        /// vertical offset under these keys, and OnResume reads them back.
        /// </summary>
        private const string PreferencesKeyX = "Events.Android.Views.NewTimeTableView.preferencesKeyX";
        private const string PreferencesKeyY = "Events.Android.Views.NewTimeTableView.preferencesKeyY";
        /// <summary>
        /// Together with _previousScrollTime, this gives the scroll speed used in
        /// OnScrollViewScrolled.
        /// </summary>
        private int _previousScrollY;

        /// <summary>
        /// Works like RecalculateX on the vertical axis: the viewport starts half a screen above
        /// the offset and spans two screen heights. Example: height 1800 and t 5000 give Top 4100
        /// and Bottom 7700.
        /// </summary>
        private void RecalculateY(int t)
        {
            if (ContentView != null && ContentView.Viewport != null)
            {
                int height = Activity.Resources.DisplayMetrics.HeightPixels;
                t -= (int)Math.Round(height * 0.5);
                ContentView.Viewport.Top = t;
                ContentView.Viewport.Bottom = t + height * 2;
                ContentView.Viewport.Left = ContentView.Viewport.Left;
                ContentView.Viewport.Right = ContentView.Viewport.Right;
                ContentView.Update();
            }
        }

        private DateTime _previousScrollTime = Events.Utils.EVDateTime.Now;

        private ScrollViewWithScrolledEvent VerticalScrollView { get; set; }

        private ScheduleViewNew ContentView { get; set; }

		public static int LocationWidth { get; set;}

		public SnappingHorizontalScrollView HorizontalScroll { get; set; }

        public TextView[] LocationViews;

        public static float PixelsPerMinute
        {
            get { return DimensionCalculator.Instance.PixelsInMinute; }
        }

        /// <summary>
        /// Computes the column width, stored statically and shared by all instances. With several
        /// locations, the width is the smaller of 314 dp and 80% of the screen, widened to
        /// screen/(count+1) if count+1 columns would not fill the screen. Example: screen 1080, 314
        /// dp = 942 px, count 2 gives min(942, 864) = 864, and 864*3 &gt;= 1080, so 864 stays. One
        /// location or none takes the full screen width.
        /// </summary>
        public static void SetupLocationWidth(int locationCount)
        {
            var screenWidth = Application.Context.Resources.DisplayMetrics.WidthPixels;

            if (locationCount > 1)
            {
                var locationWidthAdjusted = screenWidth * 0.8f;
                var locationWidth = DimensionCalculator.Instance.PixelsFromDP(314);

                var finalItemWidth = (int)Math.Min(locationWidth, locationWidthAdjusted);

                if (finalItemWidth * (locationCount + 1) < screenWidth)
                {
                    finalItemWidth = screenWidth / (locationCount + 1);
                }

                LocationWidth = finalItemWidth;
            }
            else
            {
                LocationWidth = screenWidth;
            }
        }

        /// <summary>
        /// Holds the restored and saved scroll position. X is an item index when snapping is on and
        /// a pixel offset otherwise.
        /// </summary>
        private readonly Point _position = new Point();

        public Point Position
        {
            get { return _position; }
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored (savedInstanceState);
        }

        private CancellationTokenSource _dataReloadedCancellationSource;

        /// <summary>
        /// The position is restored only when CreateView found the content view. The scroll is
        /// applied once now and again through Observer after the next global layout, when the
        /// scroll views have their final sizes.
        /// </summary>
        public override void OnResume ()
		{
            base.OnResume ();

		    Log.Debug(LTAG, "OnResume()");

            if (ContentView != null)
            {
                var prefs = Mvx.Resolve<IPreferences>();
                _position.X = (int)prefs.GetPreference(PreferencesKeyX);
                _position.Y = (int)prefs.GetPreference(PreferencesKeyY);

                Log.Debug(LTAG, "OnResume() position = [x={0};y={1}]", _position.X, _position.Y);

                ScrollView.ViewTreeObserver.AddOnGlobalLayoutListener(new Observer(this));

                HorizontalScroll_LayoutChange(this, EventArgs.Empty);
            }

		    var nc = Mvx.Resolve<NotificationCenter>();
            // A volume change notification retries applying a downloaded update, and the direct
            // call below does the same on resume. RegisterLocalReceiver then resets
            // _otherMenuItemClicked to false.
            nc.AddObserverForNotification(StandartNotificationsList.BroadcastAndroidPhoneVolumeChanged, ApplyUpdateIfDownloaded);
            ApplyUpdateIfDownloaded();
            RegisterLocalReceiver();

            // OnPause removes this observer again, matching this registration.
            nc.AddObserverForNotification(StandartNotificationsList.BroadcastDataReloaded, OnDataReloaded);
		}

        private bool IsScheduleComponent(int componentId)
        {
            return MainMenuViewModel.ScheduleComponentId == componentId;
        }

        /// <summary>
        /// Reads the clicked component id from the intent, with 0 if it is absent, and records
        /// whether it is anything other than the schedule component.
        /// </summary>
        private void OnMenuItemClicked(Intent intent)
        {
            var id = intent.GetIntExtra("id", 0);

            _otherMenuItemClicked = !IsScheduleComponent(id);

            // уже не нужен
            UnregisterLocalReceiver();
        }

        private void UnregisterLocalReceiver()
        {
            if (_localReceiver != null)
            {
                LocalBroadcastManager.GetInstance(Activity).UnregisterReceiver(_localReceiver);
                _localReceiver = null;
            }
        }

        private void RegisterLocalReceiver()
        {
            _localReceiver = new LocalBroadcastReceiver(OnMenuItemClicked);
            _otherMenuItemClicked = false;
            // The filter matches only this action string, and it is disposed once registration is
            // done.
            using (var intentFilter = new IntentFilter("local.menuItemClicked"))
            {
                LocalBroadcastManager.GetInstance(Activity).RegisterReceiver(_localReceiver, intentFilter);
            }
        }

        private void ApplyUpdateIfDownloaded(object sender, NotificationEventArgs e)
        {
            ApplyUpdateIfDownloaded();
        }

        /// <summary>
        /// Calls the update service on a worker thread. Only when ApplyUpdate returns true does it
        /// post to the UI thread to record analytics, show a message and schedule the next update.
        /// </summary>
        private void ApplyUpdateIfDownloaded()
        {
            Task.Run(() =>
                {
                    if (!_otherMenuItemClicked && Mvx.Resolve<IUpdateService>().ApplyUpdate())
                    {
                        _uiHandler.Post(() =>
                            {
                                Mvx.Resolve<IAnalyticsService>().TrackScheduleUpdatedEvent();
                                Mvx.Resolve<IAlertService>().ShowMessage(Strings.Update_dialog_message, MessageType.Info);

                                var context = Activity;
                                // Activity is read on the UI thread and can be null if the
                                // fragment was detached while the update ran.
                                if (context != null)
                                {
                                    Events.Android.Services.AndroidUpdateService.ScheduleUpdate (context);
                                }
                            });
                    }
                });
        }

        /// <summary>
        /// Restores the saved position, and a negative X skips the restore. With snapping on, X
        /// goes to the one-argument ScrollTo as an item index; otherwise it is a pixel offset. The
        /// vertical scroll keeps its current X and moves to the saved Y.
        /// </summary>
        void HorizontalScroll_LayoutChange(object sender, EventArgs e)
        {
            if (Position.X >= 0 && Activity != null)
            {
                if (HorizontalScroll.SnappingEnabled)
                {
                    HorizontalScroll.ScrollTo (Position.X);
                }
                else
                {
                    HorizontalScroll.ScrollTo(Position.X, 0);
                }

                ScrollView.ScrollTo(ScrollView.ScrollX, Position.Y);
            }
        }

		public override void OnPause ()
		{
		    // The pending reload refresh is cancelled and its observer removed before the position
		    // is saved, so no background refresh rebuilds content after the pause.
		    TryCancelOnDataReloadedAction();
            
            var nc = Mvx.Resolve<NotificationCenter>();
            nc.RemoveObserver(StandartNotificationsList.BroadcastDataReloaded, OnDataReloaded);

            UnregisterLocalReceiver();
            base.OnPause ();

            // With snapping on, the active item index is stored instead of pixels, matching how
            // HorizontalScroll_LayoutChange reads X back.
            Position.X = HorizontalScroll.SnappingEnabled ? HorizontalScroll.ActiveItem : HorizontalScroll.ScrollX;
            Position.Y = ScrollView.ScrollY;

            Log.Debug(LTAG, string.Format("OnPause() position = [x={0};y={1}]", Position.X, Position.Y));

            var prefs = Mvx.Resolve<IPreferences>();

            prefs.PutPreference(PreferencesKeyX, Position.X);
            prefs.PutPreference(PreferencesKeyY, Position.Y);

            nc.RemoveObserver(StandartNotificationsList.BroadcastAndroidPhoneVolumeChanged, ApplyUpdateIfDownloaded);
		}

        public override TimetableViewModel ViewModel
        {
            get
            {
                return base.ViewModel;
            }

            set
            {
                base.ViewModel = value;
            }
        }

        private double Hypot(int a, int b)
        {
            return Math.Sqrt(a * a + b * b);
        }

        /// <summary>
        /// ContentView and its adapter receive this fragment as their inflater, so layouts they
        /// inflate are bound through this fragment's binding context.
        /// </summary>
        public View Inflate(int id)
        {
            return this.BindingInflate(id, null);
        }

        /// <summary>
        /// Each call creates a new Android binding context over the activity and this fragment,
        /// wrapped in a stack registration.
        /// </summary>
        public MvxBindingContextStackRegistration<Cirrious.MvvmCross.Binding.Droid.BindingContext.IMvxAndroidBindingContext> BindingContext()
        {
            var bindingContext = new MvxAndroidBindingContext(Activity, this);
            return new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>(bindingContext);
        }

        void MakeActive(int i)
        {
            for (int j = 0; j < LocationViews.Length - 1; j++)
            {
                LocationViews[j].SetBackgroundColor(j == i ? Color.LightSkyBlue : Color.White);
            }
        }

        /// <summary>
        /// Rebuilds the header row with one text view per location, each HorizontalScroll.ItemWidth
        /// wide and 28 dp high, then adds an untitled filler view. The filler takes the screen
        /// width minus one item and the margin, so the row matches the content width of count ×
        /// width + margin. Example: screen 1080, item 864, margin 108 gives a 108 px filler.
        /// SetupContent must run first because it sets ItemWidth and Margin.
        /// </summary>
        void SetupLocations(View v, TimetableViewModel model)
        {
            if (v == null)
            {
                return;
            }

            SetupLocationWidth(model.Locations.Count);

            var stackView = v.FindViewById<LinearLayout>(Resource.Id.locationListLayout);
            stackView.RemoveAllViews();

            LocationViews = new TextView[model.Locations.Count];
            for (var i = 0; i < model.Locations.Count; i++)
            {
                var textView = (TextView)this.BindingInflate(Resource.Layout.location_list_item, null);
                textView.Text = model.Locations[i].Title;
                textView.LayoutParameters = new LinearLayout.LayoutParams (HorizontalScroll.ItemWidth, (int) DimensionCalculator.Instance.PixelsFromDP(28));

                stackView.AddView (textView);
                LocationViews[i] = textView;
            }

            var textView2 = (TextView)this.BindingInflate(Resource.Layout.location_list_item, null);
            var screenWidth = Activity.Resources.DisplayMetrics.WidthPixels;
            var width = screenWidth - HorizontalScroll.ItemWidth - HorizontalScroll.Margin;
            textView2.LayoutParameters = new LinearLayout.LayoutParams(Convert.ToInt32(width), (int) DimensionCalculator.Instance.PixelsFromDP(28));

            stackView.AddView(textView2);
        }

        public override void OnDetach ()
        {
            base.OnDetach ();
        }

        /// <summary>
        /// Detaches the scroll handlers and clears the content view's references to the activity
        /// and to this fragment before disposing it, so the disposed view graph does not hold the
        /// fragment. A garbage collection is then requested 500 ms later on a background
        /// continuation.
        /// </summary>
        public override void OnDestroy()
        {
            Log.Debug(Class.Name, "OnDestroy called");

			ScrollView.Scrolled -= OnScrollViewScrolled;
			HorizontalScroll.Scrolled -= OnHorizontalScrolled;
            ScrollView.FlingEvent -= OnFling;

			if (ScrollView != null)
			{
				ScrollView.Touched -= OnTouched;
			}
			if (HorizontalScroll != null)
			{
				HorizontalScroll.Touched -= OnTouched;
			}

			if (ContentView != null)
			{
			    ContentView.Activity = null;
				ContentView.Infalter = null;

                if (ContentView.Adapter != null)
                {
                    ContentView.Adapter.Infalter = null;
                }

				ContentView.Dispose();
				ContentView = null;
			}

			HorizontalScroll = null;

			base.OnDestroy();

            Task.Delay(500).ContinueWith((t) => { System.GC.Collect(); }).ConfigureAwait(false);
        }
            
        /// <summary>
        /// Handlers attach to the fields assigned in CreateView, so those fields must be set before
        /// this call.
        /// </summary>
        private void SetupCallbacks(View view)
        {
            ScrollView.Scrolled += OnScrollViewScrolled;
            HorizontalScroll.Scrolled += OnHorizontalScrolled;
            ScrollView.FlingEvent += OnFling;

			ScrollView.Touched += OnTouched;
			HorizontalScroll.Touched += OnTouched;
        }

        /// <summary>
        /// Speed is pixels per millisecond since the previous vertical scroll event. Below 3, the
        /// fling flag set by OnFling is cleared. Example: 60 px in 16 ms gives 3.75 and keeps the
        /// flag, while 30 px in 16 ms gives 1.875 and clears it.
        /// </summary>
        private void OnScrollViewScrolled(object sender, ScrollChangedEventArgs args)
        {
            var y = args.CurrentOrigin.Vertical;
            var now = Events.Utils.EVDateTime.Now;
            var scrollSpeed = Math.Abs(y - _previousScrollY) / now.Subtract(_previousScrollTime).TotalMilliseconds;

            RecalculateY(y);

            _previousScrollY = y;
            _previousScrollTime = now;

            if (scrollSpeed < 3 && ContentView != null)
            {
                ContentView.IsFlingActive = false;
            }
        }

        /// <summary>
        /// Day headers move with the scroll. Until x passes the first column width minus the 10% of
        /// screen still visible, the offset is scaled by (1 + slice/item width); after that it is x
        /// plus the slice. Example: screen 1000 and item 800 give a slice of 100 and a factor of
        /// 0.125, so x 400 gives 450 and x 750 gives 850.
        /// </summary>
        private void OnHorizontalScrolled(object sender, ScrollChangedEventArgs args)
        {
            var x = args.CurrentOrigin.Horizontal;
            RecalculateX(x);

            var screenWidth = Activity.Resources.DisplayMetrics.WidthPixels;
            var viewablePartWidth = screenWidth * 0.1f;
            var margin = viewablePartWidth / HorizontalScroll.ItemWidth;

            if (x < HorizontalScroll.ItemWidth - viewablePartWidth)
            {
                ContentView.UpdateDayHeadersPosition(x + (int)(x * margin));
            }
            else
            {
                ContentView.UpdateDayHeadersPosition(x + viewablePartWidth);
            }
        }

        private void OnFling(object sender, ScrollViewWithScrolledEvent.FlingEventArgs args)
        {
            if (ContentView != null)
            {
                ContentView.IsFlingActive = true;
            }
        }

        private void OnLocationWrapperSnapped(object sender, SnappingHorizontalScrollView.SnappedEventArgs args)
        {
            HorizontalScroll.SmoothScrollTo (args.ActiveIndex, 0);
        }

		/// <summary>
		/// Both scroll views share this handler, so the content view's touch flag reflects
		/// whichever one reported last.
		/// </summary>
		private void OnTouched(object sender, ScrollViewWithScrolledEvent.TouchEventArgs args)
		{
			ContentView.IsTouched = args.IsTouched;
		}

		/// <summary>
		/// Sizes and fills the content view. Its width is columns × column width plus one side
		/// margin, and its height is total minutes × pixels per minute. The initial viewport is a
		/// screen-sized rectangle at the current scroll offsets. Snapping is on only when a column
		/// is wider than 70% of the screen. Example: screen 1080 and width 864 give margin 108;
		/// three locations make it 2700 px wide, and snapping is on because 864 &gt; 756.
		/// </summary>
		private void SetupContent(TimetableViewModel myModel)
		{
			// Returns early when the fragment is not attached, since the Activity-based metrics
			// below would be unavailable.
			if (IsAdded == false)
			{
				return;
			}

			SetupLocationWidth(myModel.Locations.Count);

			var locationWidth = LocationWidth;
			var screenWidth = Activity.Resources.DisplayMetrics.WidthPixels;
			var margin = (screenWidth - locationWidth) / 2;
			var ScoreViewWidth = myModel.Locations.Count * locationWidth + margin;
			var ScoreViewHeight = (int)(myModel.Minutes * PixelsPerMinute);

            var height = Activity.Resources.DisplayMetrics.HeightPixels;
            var width = Activity.Resources.DisplayMetrics.WidthPixels;
            var translationX = HorizontalScroll.ScrollX;
            var translationY = ScrollView.ScrollY;
            var r = new Rect(translationX, translationY, width + translationX, height + translationY);

			HorizontalScroll.SnappingEnabled = locationWidth > Activity.Resources.DisplayMetrics.WidthPixels * 0.7;
			HorizontalScroll.MaxItem = myModel.Locations.Count;

		    HorizontalScroll.Margin = margin;
		    HorizontalScroll.ItemWidth = locationWidth;

			ContentView.LayoutParameters = new FrameLayout.LayoutParams (ScoreViewWidth, ScoreViewHeight);
		    ContentView.Activity = Activity;
            ContentView.Infalter = this;
		    ContentView.Headers = myModel.DayBreaks;
		    ContentView.Adapter = new Controls.Adapters.ScheduleItemFactory (myModel.Events, this, myModel.Locations.Count, locationWidth, myModel.Tracks);
		    ContentView.Viewport = r;
		}

        /// <summary>
        /// A view model that arrives after CreateView rebuilds the content and headers here; before
        /// that, CreateView does this work.
        /// </summary>
        public override void OnViewModelSet()
		{
			if (View != null)
			{
				SetupContent(ViewModel);
				SetupLocations(View, ViewModel);
			}
		}

		protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
		{
			var view = bindingContext.BindingInflate(Resource.Layout.TimeTableView, null, false);

			var scrollview = view.FindViewById(Resource.Id.ScrollView) as ScrollViewWithScrolledEvent;
			var horizontalScroll = view.FindViewById(Resource.Id.HorizontalScroll) as SnappingHorizontalScrollView;
			var scoreView = view.FindViewById(Resource.Id.ScoreView) as ScheduleViewNew;

		    var model = ViewModel;

			// Keep track, since rotation will re-create our fragments
			ScrollView = scrollview;
			HorizontalScroll = horizontalScroll;
			ContentView = scoreView;

            SetupCallbacks(view);

            // With no model or no locations, the bare layout is returned, and OnViewModelSet or
            // OnDataReloaded can fill it later.
            if (model == null || model.Locations.Count < 1)
			{
				return view;
			}

			SetupContent(ViewModel);
			SetupLocations(view, model);

			return view;
		}

        /// <summary>
        /// Cancels the refresh started by the most recent OnDataReloaded and reports whether one
        /// was recorded.
        /// </summary>
        private bool TryCancelOnDataReloadedAction()
        {
            var source = _dataReloadedCancellationSource;
            if (source != null)
            {
                source.Cancel();
                source = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each reload cancels the previous pending refresh. On a worker thread it then forces the
        /// schedule to be computed and, unless cancelled in the meantime, rebuilds content and
        /// headers on the main thread. The token is checked both before dispatch and inside the
        /// main-thread action, because OnPause can cancel in between.
        /// </summary>
        protected void OnDataReloaded(object sender, NotificationEventArgs e)
        {
            TryCancelOnDataReloadedAction();

            var cancellationSource = new CancellationTokenSource();
            var cancellationToken = cancellationSource.Token;
            _dataReloadedCancellationSource = cancellationSource;

            Task.Run(() =>
                {
                    // trigger schedule load if not loaded yet
                    Mvx.Resolve<IScheduleCalculatorService>().Schedule.ToString();

                    cancellationToken.ThrowIfCancellationRequested();

                    Mvx.Resolve<IMvxMainThreadDispatcher>()
                        .RequestMainThreadAction(() =>
                            {
                                if (!cancellationToken.IsCancellationRequested)
                                {
                                    SetupContent(ViewModel);
                                    SetupLocations(View, ViewModel);
                                }
                            });
                }).ConfigureAwait(false);
        }

        /// <summary>
        /// A one-shot layout listener that removes itself on the first global layout, then
        /// reapplies the saved scroll position now that sizes are known.
        /// </summary>
        private class Observer : Object, ViewTreeObserver.IOnGlobalLayoutListener
        {
            private NewTimeTableView view;

            public Observer(NewTimeTableView model)
            {
                view = model;
            }

            public void OnGlobalLayout()
            {
                view.ScrollView.ViewTreeObserver.SafeRemoveOnGlobalLayoutListener(this);

                view.HorizontalScroll_LayoutChange(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Passes each received intent to the delegate it was given, which lets the fragment handle
        /// the menu broadcast with a method.
        /// </summary>
        private sealed class LocalBroadcastReceiver : BroadcastReceiver
        {
            private readonly Action<Intent> _handler;

            public LocalBroadcastReceiver(Action<Intent> handler)
            {
                _handler = handler;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                _handler.Invoke(intent);
            }
        }
	}
}
