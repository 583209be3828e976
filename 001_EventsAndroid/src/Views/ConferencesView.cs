/*
 * Activity that lists conferences grouped into sections under a collapsible toolbar. OnCreate
 * injects views, measures toolbar and logo sizes, builds a section-flattening adapter, and binds
 * it and the loading flag to MultiEventListViewModel. Scroll callbacks from the observable list
 * shrink the toolbar between its maximum and minimum height and cross-fade a big and a small logo.
 * On finger release, the list snaps to the fully expanded or fully collapsed position. A network
 * error image spins while content loads and turns once when a retry fails, and the retry command
 * runs again on restart and on recreation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.InteropServices;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Plugins.Color.Droid;
using Com.Lilarcor.Cheeseknife;
using Events.Android.Controls;
using Events.Android.Controls.Adapters;
using Events.Android.Services.Notifications;
using Events.Android.Utils;
using Events.ViewModels;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using Math = System.Math;
using Events.Logging;
using Android.Animation;

namespace Events.Android.Views
{
	/// <summary>
	/// Single-top, portrait-only activity; AdjustPan pans the window instead of resizing the layout
	/// when the soft keyboard opens.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
    [Activity(Label = "ConferencesView", WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait,
        Theme = "@style/Theme.Bravodor.ConferencesList", LaunchMode = LaunchMode.SingleTop)]
    [global::Android.Runtime.Register("events.android.ConferencesView")]
	internal sealed class ConferencesView: BaseActivity<MultiEventListViewModel>, IObservableScrollViewCallbacks
	{
	    private readonly ILogger _logger = LoggerFactory.Create<ConferencesView>();

        [InjectView(Resource.Id.content_list_view)]
	    private ObservableListView _listView;

        [InjectView(Resource.Id.toolbar)]
        private global::Android.Support.V7.Widget.Toolbar _toolbar;
        
        [InjectView(Resource.Id.toolbar_layout)]
        private View _toolbarLayout;
        
        [InjectView(Resource.Id.app_logo)]
        private View _appLogoView;
        
        [InjectView(Resource.Id.app_logo_big)]
        private View _appLogoBigView;

	    [InjectView(Resource.Id.network_error_image)]
	    private ImageView _networkErrorImage;

        /// <summary>
        /// Read once in OnCreate. It is added to every reported scroll offset and subtracted again
        /// when the list snaps.
        /// </summary>
        private int _listTopPadding;

	    /// <summary>
	    /// Expanded and collapsed toolbar heights in pixels, taken from dimension resources.
	    /// </summary>
	    private int _toolbarMaxHeight;
	    private int _toolbarMinHeight;

	    /// <summary>
	    /// The small logo's maximum size minus its vertical padding. The toolbar alpha math uses it
	    /// as the scroll distance to pass before the small logo starts to fade in.
	    /// </summary>
	    private int _smallLogoHeight;

	    private bool _disposed;

	    /// <summary>
	    /// Last padding-adjusted scroll offset, kept for the finger-release handler.
	    /// </summary>
	    private int _currentY;

	    private int _deltaHeadersLength;

	    /// <summary>
	    /// Invisible spacer after the last row. Its height is changed so that a short list can
	    /// still scroll far enough to collapse the toolbar.
	    /// </summary>
	    private View _footerView;

	    /// <summary>
	    /// Length of one full turn of the error image, in milliseconds.
	    /// </summary>
	    private const long NetworkErrorAnimationDuration = 750;

        public ConferencesView()
	    {
	    }

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.View_Conferences_List);
            Cheeseknife.Inject(this);
            
            Window.SetFlags(WindowManagerFlags.HardwareAccelerated, WindowManagerFlags.HardwareAccelerated);
            // On Lollipop and later, DrawsSystemBarBackgrounds is required for the status bar
            // colour set in ConfigureToolbar to take effect.
            if ((int) Build.VERSION.SdkInt >= (int) BuildVersionCodes.Lollipop)
            {
                Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Window.AddFlags(WindowManagerFlags.LayoutInScreen);
            }

            _toolbarMaxHeight = Resources.GetDimensionPixelSize(Resource.Dimension.toolbar_height);
            _toolbarMinHeight = Resources.GetDimensionPixelSize(Resource.Dimension.toolbar_min_height);

            _smallLogoHeight = Resources.GetDimensionPixelSize(Resource.Dimension.toolbar_app_logo_max_size) -
                _appLogoView.PaddingBottom - _appLogoView.PaddingTop;

            _deltaHeadersLength = _toolbarMaxHeight - _toolbarMinHeight - GetStatusBarHeight();

            _footerView = new View(this)
            {
                LayoutParameters = new AbsListView.LayoutParams(1, 1),
                Visibility = ViewStates.Invisible
            };
            // Added as a non-selectable footer with no data, so it never behaves as a clickable
            // item.
            _listView.AddFooterView(_footerView, null, false);

            ListAdapter adapter;
            // Creating the adapter inside this registration lets it take the activity's binding
            // context from the MvvmCross context stack, so its item views bind correctly.
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>((IMvxAndroidBindingContext)BindingContext))
            {
                adapter = new ListAdapter(this);
            }

            // Each data change makes the list re-measure the footer spacer.
            adapter.DataSetChanged += OnDataSetChanged;
		    _listView.SetScrollViewCallbacks(this);

            _listTopPadding = _listView.PaddingTop;

            ConfigureToolbar();

            // IsLoadingContent drives the spinning error image; Items feeds the adapter, whose
            // ItemsSource setter flattens the sections.
            var set = this.CreateBindingSet<ConferencesView, MultiEventListViewModel>();
            set.Bind(this)
                .For(v => v.IsLoadingContent)
                .To(vm => vm.IsLoadingContent);
            set.Bind(adapter)
                .For(a => a.ItemsSource)
                .To(vm => vm.Items);
            set.Apply();

            _listView.Adapter = adapter;

            // The flag only appears in bundles written by OnSaveInstanceState, so it is true
            // exactly when the activity is being recreated. The content is then fetched again if
            // the command allows it.
            if (bundle != null)
            {
                var restartKey = bundle.GetBoolean(_recreatingKey, false);
                if (restartKey)
                {
                    var refreshCommand = ViewModel.RetryCommand;
                    if (refreshCommand.CanExecute(null))
                    {
                        refreshCommand.Execute(null);
                    }
                }
            }
        }

	    /// <summary>
	    /// Coming back to the stopped activity also fetches again, subject to CanExecute.
	    /// </summary>
	    protected override void OnRestart()
	    {
	        base.OnRestart();

            var refreshCommand = ViewModel.RetryCommand;
            if (refreshCommand.CanExecute(null))
            {
                refreshCommand.Execute(null);
            }
	    }

	    private const string _recreatingKey = "RecreatingKey";

	    protected override void OnSaveInstanceState(Bundle outState)
	    {
            outState.PutBoolean(_recreatingKey, true);
            base.OnSaveInstanceState(outState);
	    }

	    private void OnDataSetChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Posted with zero delay so the check runs after the list has laid out the new rows
            // and the visible positions are current.
            _listView.Handler.PostDelayed(() =>
            {
                CheckListForEmptySpace((IAdapter)sender);
            }, 0);
        }

        /// <summary>
        /// Acts only when there is more than one row and both the first row and the footer (at
        /// position Count, after the last item) are on screen, meaning all content fits. The footer
        /// then fills the gap below the last row, plus the first row's top, minus the collapsed
        /// toolbar height. For example, list bottom 1000, last row bottom 700, first row top 200
        /// and minimum height 100 give 400. Otherwise the footer shrinks back to 1 px.
        /// </summary>
        private void CheckListForEmptySpace(IAdapter adapter)
        {
            bool isFilled = adapter.Count > 1;
            if (isFilled && _listView.FirstVisiblePosition == 0 && _listView.LastVisiblePosition == adapter.Count)
            {
                _footerView.UpdateParams<AbsListView.LayoutParams>().UpdateHeight(_listView.Bottom - _listView.GetChildAt(adapter.Count - 1).Bottom + 
                    _listView.GetChildAt(0).Top - _toolbarMinHeight).Apply();
            }
            else
            {
                _footerView.UpdateParams<AbsListView.LayoutParams>().UpdateHeight(1).Apply();
            }
        }

	    /// <summary>
	    /// Looks up Android's status_bar_height dimension by name and returns 0 if that resource
	    /// does not exist.
	    /// </summary>
	    public int GetStatusBarHeight() {
	        int result = 0;
	        int resourceId = Resources.GetIdentifier("status_bar_height", "dimen", "android");
	        if (resourceId > 0) {
	            result = Resources.GetDimensionPixelSize(resourceId);
	        }
	        return result;
	    }

        private bool _isLoadingContent;
	    /// <summary>
	    /// Bound from the view model, and only real changes act. True starts an endless
	    /// constant-speed rotation of the error image; false clears its animation.
	    /// </summary>
	    public bool IsLoadingContent
	    {
	        get { return _isLoadingContent; }
	        set
	        {
                if (_isLoadingContent != value)
	            {
	                _isLoadingContent = value;
	                if (_isLoadingContent)
	                {
	                    AnimateNetworkErrorImage(() => new LinearInterpolator());
	                }
	                else
	                {
	                    StopNetworkErrorImageAnimation();
	                }
	            }
	        }
	    }
        /// <summary>
        /// Each resume subscribes to retry failures and starts a notifications receiver. OnPause
        /// undoes both, so subscriptions and registrations stay paired one to one.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            ViewModel.FetchRetryFailed += OnFetchRetryFailed;
            var notificationsReceiver = new BasicNotificationsReceiver(this, 5);
            notificationsReceiver.NotificationReceived += new BasicNotificationPresenter(this).Handler;            
            _notificationsregistration = notificationsReceiver.StartReceive();
        }

        private IDisposable _notificationsregistration;

        /// <summary>
        /// A failed retry spins the image exactly once (repeat count 0). It is forced so it runs
        /// even when no load is in progress.
        /// </summary>
        void OnFetchRetryFailed(object sender, EventArgs e)
        {
            AnimateNetworkErrorImage(() => new AccelerateDecelerateInterpolator(), 0, true);
        }

	    protected override void OnPause()
	    {
	        ViewModel.FetchRetryFailed -= OnFetchRetryFailed;
	        // Ends the receiver registration started in OnResume.
	        _notificationsregistration.Dispose();
	        base.OnPause();
	    }

	    public override bool OnCreateOptionsMenu(IMenu menu)
	    {
	        MenuInflater.Inflate(Resource.Menu.Conferences_List_Menu, menu);
	        return false;
	    }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Detaches the scroll callbacks so the list stops calling into this destroyed
            // activity, then clears the injected views.
            _listView.SetScrollViewCallbacks(null);
            Cheeseknife.Reset(this);
        }

        private void ConfigureToolbar()
        {
            SetSupportActionBar(_toolbar);
            // The toolbar background uses the multi-event colour. On Lollipop and later, the
            // status bar gets that colour passed through ColorUtils.Blur with 0.4.
            SupportActionBar.SetBackgroundDrawable(new ColorDrawable(MultiEventColor));
            if ((int) Build.VERSION.SdkInt >= (int) BuildVersionCodes.Lollipop)
            {
                Window.SetStatusBarColor(ColorUtils.Blur(MultiEventColor, 0.4f));
            }
            SupportActionBar.SetDisplayHomeAsUpEnabled(false);
            SupportActionBar.SetDisplayShowCustomEnabled(true);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
            // Removes the toolbar's default start and end insets so custom content reaches the
            // edges.
            _toolbar.SetContentInsetsAbsolute(0, 0);
        }

	    /// <summary>
	    /// Adapter that turns the view model's sections into one flat list of section headers and
	    /// conference rows, with a separate layout for each kind.
	    /// </summary>
	    private sealed class ListAdapter : MvxListConditionalAdapter<ConferencesListItem>
        {
            private IEnumerable _originalSource;
            private readonly float _backgroundCorners;

            public ListAdapter(Context context) : base(context)
            {
                _backgroundCorners = context.Resources.GetDimensionPixelSize(Resource.Dimension.conference_panel_corners_radius);
            }

            /// <summary>
            /// The getter returns the sections as given, not the flattened list. Sections without
            /// items are dropped: sections A with 2 conferences, B with 0 and C with 1 give [A
            /// header, a1, a2, C header, c1]. A null source is stored, but the base items stay
            /// unchanged.
            /// </summary>
            public override IEnumerable ItemsSource
            {
                get { return _originalSource; }
                set
                {
                    _originalSource = value;

                    if (_originalSource == null)
                    {
                        return;
                    }

                    var items = new List<ConferencesListItem>();
                    // Cast throws InvalidCastException if any element is not a
                    // ConferenceSectionItem.
                    var sectionViewItems = _originalSource.Cast<ConferenceSectionItem>().Where(i => i.Items.Any());
                    foreach (var sectionItem in sectionViewItems)
                    {
                        items.Add(ConferencesListItem.NewSectionItem(sectionItem.SectionName));
                        items.AddRange(sectionItem.Items.Select(ConferencesListItem.FromViewModel));
                    }
                    base.ItemsSource = items;
                }
            }

            protected override int TemplateForItem(object item)
            {
                var convertedItem = (ConferencesListItem)item;
                // Any item that is not a Conference uses the section header layout.
                return convertedItem.Type == ConferencesListItemType.Conference
                    ? Resource.Layout.Control_Conferences_ConferenceItem
                    : Resource.Layout.Control_Conferences_SectionItem;
            }

            protected override View GetBindableView(View convertView, object dataContext, int templateId)
            {
                var item = (ConferencesListItem) dataContext;
                var view = base.GetBindableView(convertView, dataContext, templateId);

                if (item.Type == ConferencesListItemType.Conference)
                {
                    // The holder is cached in the view's Tag, so recycled views skip the
                    // FindViewById lookup. ViewHolder derives from Java.Lang.Object because Tag
                    // holds a Java object.
                    var holder = view.Tag as ViewHolder;
                    if (holder == null)
                    {
                        holder = new ViewHolder(view.FindViewById(Resource.Id.conference_item));
                        view.Tag = holder;
                    }

                    // Conference rows get a rounded left-to-right gradient from the item colour
                    // (white when none is set) to ColorUtils.Blend of that colour. ParseColor
                    // throws on a malformed colour string.
                    var color = item.Color != null ? Color.ParseColor(item.Color) : Color.White;                    
                    using (var bgGradient = new GradientDrawable(GradientDrawable.Orientation.LeftRight,
                        new[] {color.ToArgb(), ColorUtils.Blend(color).ToArgb()}))
                    {
                        bgGradient.SetCornerRadius(_backgroundCorners);          
                        holder.Background.SetBackground(bgGradient);
                    }
                }

                return view;
            }

            private sealed class ViewHolder: Java.Lang.Object
            {
                public readonly View Background;

                public ViewHolder(View background)
                {
                    Background = background;
                }
            }
        }

	    private Color MultiEventColor
	    {
	        get { return ViewModel.MultiEventColor.ToAndroidColor(); }
	    }

	    private bool SearchEnabled
	    {
	        get { return ViewModel.SearchEnabled; }
	    }

	    /// <summary>
	    /// Maps a scroll offset to the toolbar position. With max 200 and min 100, offset 50 gives
	    /// top 150 and shifts the toolbar up 50. Offset 150 clamps top to 100 and the shift to
	    /// -100, leaving the collapsed strip visible. The big logo moves with the full offset, but
	    /// never past -max.
	    /// </summary>
	    private void UpdateFlexibleToolbar(int offsetY)
	    {
            var top = _toolbarMaxHeight - offsetY;
	        top = Math.Min(_toolbarMaxHeight, Math.Max(_toolbarMinHeight, top));

	        var translationY = top - _toolbarMaxHeight;
	        _toolbarLayout.TranslationY = (float) translationY;
            
            _appLogoBigView.TranslationY = offsetY > _toolbarMaxHeight ? -_toolbarMaxHeight : -offsetY;

            UpdateToolbarViewsAlpha(top);
	    }  
        
        private static double Ln2 = Math.Log(2);

        /// <summary>
        /// The two lines below make offset equal to the argument, which is the scroll distance. The
        /// small logo uses a = clamp((offset - smallLogoHeight) / min, 0, 1) and alpha 2a - log2(a
        /// + 1): 0 at a=0, about 0.415 at 0.5, 1 at 1. The big logo uses b = clamp(offset / max, 0,
        /// 1) and alpha 1 - log2(b + 1), fading from 1 to 0. Dividing by Ln2 turns the natural log
        /// into base 2.
        /// </summary>
        private void UpdateToolbarViewsAlpha(int offsetY)
        {
            var top = _toolbarMaxHeight - offsetY;
            float offset = _toolbarMaxHeight - top;
            
            double logoSmallAlpha = Math.Min(1f, Math.Max(0f, ((offset - _smallLogoHeight) / _toolbarMinHeight)));
            _appLogoView.Alpha = (float) (logoSmallAlpha * 2 - Math.Log(logoSmallAlpha + 1) / Ln2);

            double logoBigAlpha = Math.Min(1f, Math.Max(0f, 1f - ((_toolbarMaxHeight - offset) / _toolbarMaxHeight)));
            _appLogoBigView.Alpha = (float) (1 - Math.Log(logoBigAlpha + 1) / Ln2);
        }

        /// <summary>
        /// The offset is shifted by the list's top padding and stored for the release handler. The
        /// toolbar is updated only while the offset is below the maximum height. The second alpha
        /// call replaces the values UpdateFlexibleToolbar set from the clamped top, so the fade
        /// follows the unclamped offset.
        /// </summary>
        void IObservableScrollViewCallbacks.OnScrollChanged(int scrollY, bool firstScroll, bool dragging)
        {
		    scrollY += _listTopPadding;
		    _currentY = scrollY;
            if (scrollY < _toolbarMaxHeight)
		    {
		        UpdateFlexibleToolbar(scrollY);                 
                UpdateToolbarViewsAlpha(scrollY);
		    }
        }     

        /// <summary>
        /// Before layout the image has zero size, so the call retries every 50 ms until it is
        /// measured. The rotation pivots on the image centre, and a repeat count of -1 repeats
        /// endlessly. Without force, the animation starts only while content is still loading,
        /// which covers a load that ended during the wait.
        /// </summary>
        private void AnimateNetworkErrorImage(Func<IInterpolator> interpolatorFactory, int repeatCount = -1, bool force = false)
        {
            if (_networkErrorImage.Width == 0 || _networkErrorImage.Height == 0)
            {
                _networkErrorImage.PostDelayed(() => AnimateNetworkErrorImage(interpolatorFactory, repeatCount, force), 50);
            }
            else if (IsLoadingContent || force)
            {
                using (var animation = new RotateAnimation(0,
                    360,
                    _networkErrorImage.Width/2,
                    _networkErrorImage.Height/2))
                {
                    using (var interpolator = interpolatorFactory())
                    {
                        animation.Interpolator = interpolator;
                        animation.RepeatCount = repeatCount;
                        animation.Duration = NetworkErrorAnimationDuration;
                        _networkErrorImage.StartAnimation(animation);
                    }
                }
            }
        }

        private void StopNetworkErrorImageAnimation()
        {
            _networkErrorImage.Animation = null;
        }

        void IObservableScrollViewCallbacks.OnDownMotionEvent()
        {
        }

        /// <summary>
        /// A release in the middle of the transition snaps the list to expanded or collapsed.
        /// Otherwise (past the collapsible range or at offset 0), the toolbar is redrawn from the
        /// last offset.
        /// </summary>
        void IObservableScrollViewCallbacks.OnUpOrCancelMotionEvent(ScrollState scrollState)
        {
            if (!ToolbarInFixedState)
            {
                AutoCompleteScrolling(scrollState);
            }
            else
            {
                UpdateFlexibleToolbar(_currentY);                
                UpdateToolbarViewsAlpha(_currentY);
            }
        }

        /// <summary>
        /// Up scrolls the first row so the toolbar collapses to its minimum height; Down scrolls it
        /// so the toolbar expands to its maximum. Other states do nothing. The padding is
        /// subtracted because it was added to each reported offset.
        /// </summary>
        private void AutoCompleteScrolling(ScrollState scrollState)
        {
            switch (scrollState)
            {
                case ScrollState.Up:
                    _listView.SmoothScrollToPositionFromTop(0, _toolbarMinHeight - _listTopPadding);
                    break;
                case ScrollState.Down:
                    _listView.SmoothScrollToPositionFromTop(0, _toolbarMaxHeight - _listTopPadding);
                    break;
            }
        }

	    /// <summary>
	    /// True when scrolled past the collapsible range (max minus min) or exactly at 0.
	    /// </summary>
	    private bool ToolbarInFixedState
	    {
            get { return _currentY > (_toolbarMaxHeight - _toolbarMinHeight) || _currentY == 0; }
	    }

        protected override void Dispose(bool disposing)
	    {
            // Guarded so the callbacks are cleared and the footer released at most once, whether
            // or not disposing is true.
            if (!_disposed)
            {
                if (_listView != null) 
                    _listView.SetScrollViewCallbacks(null);	         

                if (_footerView != null) 
                    _footerView.Dispose();
	           
	            _disposed = true;
	        }

	        base.Dispose(disposing);
	    }

	}
}
