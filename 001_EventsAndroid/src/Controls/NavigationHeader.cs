/*
 * Builds and maintains an Android navigation bar with a left button, a centre view and a right
 * button, above a faint bottom border drawn in OnDraw. The centre view is a title, a segmented
 * spinner or a tab view. Initialize creates the three views and hands them, with proxy click
 * commands, to a NavigationLayoutBuilder. The builder's strategy, picked by the action type, adds
 * them to this layout. Property setters store the new value and post view updates to a Handler;
 * when a button's type no longer matches its current view, a new view is created and the builder
 * rebuilds just that side. Changing TintColor or calling Setup rebuilds the whole header.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Events.Android.Services;
using Events.Components.Impl;
using Events.ViewModels;
using Android.Views.Animations;
using System.IO;

namespace Events.Android.Controls
{
    internal sealed class NavigationHeader : RelativeLayout
    {
        #region Fields

        /// <summary>
        /// Black at alpha 25 of 255, so the bottom border is a faint shadow rather than a solid
        /// line.
        /// </summary>
        private static readonly Color _bottomBorderColor = Color.Argb (25, 0, 0, 0);

        private readonly IAndroidTypefaceManager _typefaceManager;

        /// <summary>
        /// Created anew by each Initialize; work posted from the setters runs in order on the
        /// looper of the thread that ran Initialize.
        /// </summary>
        private Handler _handler;
        /// <summary>
        /// Content of the left button; once built, its parent is the FrameLayout container from
        /// NavigationLayoutBuilder, which the enabled and visible setters act on.
        /// </summary>
        private View _actionIconView;
        /// <summary>
        /// Centre content chosen by ActionType: a TextView for Title, a ColoredSpinner for
        /// Segmented or a TabView for Tabbed.
        /// </summary>
        private View _actionView;
        /// <summary>
        /// Content of the right button, or null when its type creates no view.
        /// </summary>
        private View _additionalView;
        private ActionType _actionType;
        private NavbarButtonType _leftButtonAdditionalType;
        private NavbarButtonType _rightButtonAdditionalType;
        /// <summary>
        /// Kept after Build so UpdateLeftButton and UpdateRightButton can swap one side without
        /// rebuilding the whole header.
        /// </summary>
        private NavigationLayoutBuilder _builder;
        /// <summary>
        /// Screen density, read once on first use by PixelsFromDp.
        /// </summary>
        private float? _dpScale;

        private readonly Paint _bottomBorderPaint;
        private int _bottomBorderHeight;

        private bool _leftButtonEnabled;
        private bool _rightButtonEnabled;

        private bool _leftButtonVisible;
        private bool _rightButtonVisible;

        private string _titleText;
        private string _actionIconText;
        private string _additionalText;

        private SegmentItemViewModel _segmentedSelectedItem;

        private Color _tintColor;

        private bool _disposed;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Sets up the shared fields, then always throws NotSupportedException, so this header
        /// cannot be created from a context alone.
        /// </summary>
        public NavigationHeader(Context context)
            : base(context)
        {
            _typefaceManager = Mvx.Resolve<IAndroidTypefaceManager>();
            _bottomBorderPaint = new Paint();
            // Uses the current conference's colour when one is set, and black when there is no
            // current conference or it has no colour.
            _tintColor = Mvx.Resolve<IConferenceManager>().CurrentConference?.Settings.ConferenceColor != null ? Color.ParseColor(Mvx.Resolve<IConferenceManager>().CurrentConference?.Settings.ConferenceColor) : Color.Black;

            throw new NotSupportedException("Please specify attributes explicitly.");
        }

        #endregion Constructors

        #region Constructors

        /// <summary>
        /// Builds a header in code: the left button is always an Image whatever is passed, and the
        /// right button uses additionalType.
        /// </summary>
        public NavigationHeader(Context context, string actionIconText, ActionType actionType, NavbarButtonType additionalType)
            : base(context)
        {
            _typefaceManager = Mvx.Resolve<IAndroidTypefaceManager>();
            _bottomBorderPaint = new Paint();
            _tintColor = Mvx.Resolve<IConferenceManager>().CurrentConference?.Settings.ConferenceColor != null ? Color.ParseColor(Mvx.Resolve<IConferenceManager>().CurrentConference?.Settings.ConferenceColor) : Color.Black;

            _actionIconText = actionIconText;
            _actionType = actionType;
            _leftButtonAdditionalType = NavbarButtonType.Image;
            _rightButtonAdditionalType = additionalType;
            Initialize();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Inflation path: reads the NavigationHeader styleable attributes before Initialize so the
        /// views are created from them.
        /// </summary>
        public NavigationHeader(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _typefaceManager = Mvx.Resolve<IAndroidTypefaceManager>();
            _bottomBorderPaint = new Paint();
            _tintColor = Mvx.Resolve<IConferenceManager>().CurrentConference?.Settings.ConferenceColor != null ? Color.ParseColor(Mvx.Resolve<IConferenceManager>().CurrentConference?.Settings.ConferenceColor) : Color.Black;
            ParseAttributes(attrs);
            Initialize();
        }

        #endregion Constructors

        #region Constructors

        public NavigationHeader(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            _typefaceManager = Mvx.Resolve<IAndroidTypefaceManager>();
            _bottomBorderPaint = new Paint();
            _tintColor = Mvx.Resolve<IConferenceManager>().CurrentConference?.Settings.ConferenceColor != null ? Color.ParseColor(Mvx.Resolve<IConferenceManager>().CurrentConference?.Settings.ConferenceColor) : Color.Black;
            ParseAttributes(attrs);
            Initialize();
        }

        #endregion Constructors

        #region Constructors

        /// <summary>
        /// Used when the runtime wraps an existing Java object; it sets the shared fields but does
        /// not call Initialize, so views are created only by a later Setup or TintColor assignment.
        /// </summary>
        public NavigationHeader(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            _typefaceManager = Mvx.Resolve<IAndroidTypefaceManager>();
            _bottomBorderPaint = new Paint();
            _tintColor = Mvx.Resolve<IConferenceManager>().CurrentConference?.Settings.ConferenceColor != null ? Color.ParseColor(Mvx.Resolve<IConferenceManager>().CurrentConference?.Settings.ConferenceColor) : Color.Black;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Exposed as the int value of NavbarButtonType; an unchanged value returns early so the
        /// left view is not rebuilt.
        /// </summary>
        public int LeftButtonAdditionalType
		{
			get { return (int)_leftButtonAdditionalType; }
			set
			{
                var newButtonType = (NavbarButtonType)value;

				if (_leftButtonAdditionalType == newButtonType)
				{
					return;
				}

                _leftButtonAdditionalType = newButtonType;
				UpdateLeftButton();
			}
		}

        public int RightButtonAdditionalType
        {
            get { return (int)_rightButtonAdditionalType; }
            set
            {
                var newButtonType = (NavbarButtonType)value;

                if (_rightButtonAdditionalType == newButtonType)
                {
                    return;
                }

                _rightButtonAdditionalType = newButtonType;
                UpdateRightButton();
            }
        }

        /// <summary>
        /// The text reaches the screen only when the centre view is a TextView, which is the Title
        /// action type; the stored value is also read by CreateActionViewForType on the next
        /// Initialize.
        /// </summary>
        public string TitleText
        {
            get { return _titleText; }
            set
            {
                _titleText = value;
                _handler.Post(() =>
                {
                    var textView = _actionView as TextView;
                    if (textView != null)
                    {
                        textView.Text = _titleText;
                    }
                });
            }
        }

		/// <summary>
		/// Text, icon glyph or drawable file name for the left button, depending on
		/// LeftButtonAdditionalType.
		/// </summary>
		public string ActionIcon
		{
			get { return _actionIconText; }
			set
			{
				if (_actionIconText == value)
				{
					return;
				}
				_actionIconText = value;

				UpdateLeftButton();
			}
		}

		/// <summary>
		/// When the left type matches the kind of view already shown, that view is updated in
		/// place: Text and Icon set font and text, Image swaps the drawable. Otherwise, unless the
		/// type is None, a new view is created and the field swap plus RebuildLeftButton are posted
		/// together, so the field and the layout change in the same step. For None nothing changes.
		/// </summary>
		void UpdateLeftButton()
		{
			if (LeftButtonAdditionalType == (int)NavbarButtonType.Text && _actionIconView is TextView)
			{
				if (_actionIconView != null)
				{
					_handler.Post(() => {
						var font = _typefaceManager.GetTypeface("Roboto-Regular");
						(_actionIconView as TextView).SetTypeface(font, TypefaceStyle.Normal);
						(_actionIconView as TextView).Text = _actionIconText;
					});
				}
			}
			else if (LeftButtonAdditionalType == (int)NavbarButtonType.Image && _actionIconView is ImageView)
			{
				if (_actionIconView != null && _actionIconText != null)
				{
					// The drawable is looked up by file name without extension, so
					// "icons/back.png" resolves the drawable named back; GetIdentifier returns 0
					// when none exists.
					var pngName = System.IO.Path.GetFileNameWithoutExtension(_actionIconText);
					var resIDInt = Context.Resources.GetIdentifier(pngName, "drawable", Context.PackageName);
						_handler.Post(() => {
							if(_actionIconView as ImageView != null){
								(_actionIconView as ImageView).SetImageResource(resIDInt);}});
				}
			}
			else if (LeftButtonAdditionalType == (int)NavbarButtonType.Icon && _actionIconView is TextView)
			{
				if (_actionIconView != null)
				{
					_handler.Post(() => {
						var font = _typefaceManager.GetTypeface("schedule");
						(_actionIconView as TextView).SetTypeface(font, TypefaceStyle.Normal);
						(_actionIconView as TextView).Text = _actionIconText;
					});
				}
			}
			else if (LeftButtonAdditionalType != (int)NavbarButtonType.None)
			{
				// Built here, before posting, from the type and text current at call time.
				var actionIconView = CreateButtonView(_leftButtonAdditionalType, _actionIconText);
				_handler.Post(() => { _actionIconView = actionIconView; _builder.WithActionIcon(_actionIconView).RebuildLeftButton(); });
			}
		}

		public string AdditionalText
        {
            get { return _additionalText; }
            set
            {
                if (_additionalText == value)
                {
                    return;
                }
                _additionalText = value;
                UpdateRightButton();
            }
        }

        /// <summary>
        /// Mirrors UpdateLeftButton for the right side, with one addition: the Text branch also
        /// hides the view when the text is null or blank, matching CreateButtonView.
        /// </summary>
        void UpdateRightButton()
        {
            if (_rightButtonAdditionalType == NavbarButtonType.Text && _additionalView is TextView)
            {
                if (_additionalView != null)
                {
                    _handler.Post(() => {
                        var font = _typefaceManager.GetTypeface("Roboto-Regular");
                        (_additionalView as TextView).SetTypeface(font, TypefaceStyle.Normal);
                        (_additionalView as TextView).Text = _additionalText;
                        _additionalView.Visibility = string.IsNullOrWhiteSpace(_additionalText) ? ViewStates.Gone : ViewStates.Visible;
                    });
                }
            }
            else if (_rightButtonAdditionalType == NavbarButtonType.Image && _additionalView is ImageView)
            {
                if (_additionalView != null && _additionalText != null)
                {
                    var pngName = System.IO.Path.GetFileNameWithoutExtension(_additionalText);
					var resIDInt = Context.Resources.GetIdentifier(pngName, "drawable", Context.PackageName);
                    _handler.Post(() => {
                        (_additionalView as ImageView).SetImageResource(resIDInt);});
                }
            }
            else if (_rightButtonAdditionalType == NavbarButtonType.Icon && _additionalView is TextView)
            {
                // Like the left button, this branch sets the font and text by posting to the
                // handler.
                _handler.Post(() => {
                    var font = _typefaceManager.GetTypeface("schedule");
                    (_additionalView as TextView).SetTypeface(font, TypefaceStyle.Normal);
                    (_additionalView as TextView).Text = _additionalText;
                });
            }
            else if (_rightButtonAdditionalType != NavbarButtonType.None)
            {
                var additionalView = CreateButtonView(_rightButtonAdditionalType, _additionalText);
                _handler.Post(() => { _additionalView = additionalView; _builder.WithAdditionalAction(_additionalView).RebuildRightButton(); });
            }
        }

        /// <summary>
        /// Enabling acts on the parent container rather than the inner view because the click
        /// handler lives on that container; if no view exists yet the value is only stored.
        /// </summary>
        public bool LeftButtonEnabled
        {
            get { return _leftButtonEnabled; }
            set
            {
                _leftButtonEnabled = value;

                if (_actionIconView != null)
                {
                    // Captured now, so the posted change targets the container present at set time
                    // even if the button is rebuilt before it runs.
                    var containerLayout = (View)_actionIconView.Parent;
                    _handler.Post(() => { containerLayout.Enabled = _leftButtonEnabled; });
                }
            }
        }

        public bool RightButtonEnabled
        {
            get { return _rightButtonEnabled; }
            set
            {
                _rightButtonEnabled = value;

                if (_additionalView != null)
                {
                    var containerLayout = (View)_additionalView.Parent;
                    _handler.Post(() => { containerLayout.Enabled = _rightButtonEnabled; });
                }
            }
        }

        /// <summary>
        /// Hidden buttons become Invisible, not Gone, so they keep their space in the layout.
        /// </summary>
        public bool LeftButtonVisible
        {
            get { return _leftButtonVisible; }
            set
            {
                _leftButtonVisible = value;
                if (_actionIconView != null)
                {
                    var containerLayout = (View)_actionIconView.Parent;
                    _handler.Post(() => { containerLayout.Visibility = _leftButtonVisible ? ViewStates.Visible : ViewStates.Invisible; });
                }
            }
        }

        public bool RightButtonVisible
        {
            get { return _rightButtonVisible; }
            set
            {
                _rightButtonVisible = value;

                if (_additionalView != null)
                {
                    var containerLayout = (View)_additionalView.Parent;
                    _handler.Post(() => { containerLayout.Visibility = _rightButtonVisible ? ViewStates.Visible : ViewStates.Invisible; });
                }
            }
        }

        /// <summary>
        /// Read lazily through CommandProxy, so it can be assigned after the header is built.
        /// </summary>
        public ICommand ActionClickCommand { get; set; }

        public ICommand AdditionalClickCommand { get; set; }

        #endregion Properties

        #region Properties

        /// <summary>
        /// Forwards to the centre view when it is an IItemsContainer; otherwise reads give null and
        /// writes are dropped.
        /// </summary>
        public IEnumerable SegmentedItemsSource
        {
            get
            {
                var presenter = _actionView as IItemsContainer;
                return presenter != null ? presenter.ItemsSource : null;
            }
            set
            {
                var presenter = _actionView as IItemsContainer;
                if (presenter != null)
                {
                    presenter.ItemsSource = value;
                }
            }
        }

        /// <summary>
        /// Handlers are attached to the centre view present at subscription time, and ignored when
        /// that view is not an IItemsContainer.
        /// </summary>
        public event EventHandler<ColoredSpinner.SelectedItemChangedEventArgs> SegmentedSelectionChanged
        {
            add
            {
                var presenter = _actionView as IItemsContainer;
                if (presenter != null)
                {
                    presenter.SelectedItemChanged += value;
                }
            }
            remove
            {
                var presenter = _actionView as IItemsContainer;
                if (presenter != null)
                {
                    presenter.SelectedItemChanged -= value;
                }
            }
        }

        /// <summary>
        /// Stores the item and moves the presenter's selection to its index in
        /// SegmentedItemsSource; with no source the value is only stored.
        /// </summary>
        public SegmentItemViewModel SegmentedSelectedItem
        {
            get
            {
                return _segmentedSelectedItem;
            }
            set
            {
                if (_segmentedSelectedItem != value)
                {
                    _segmentedSelectedItem = value;
                    var source = SegmentedItemsSource;
                    if (source == null)
                    {
                        return;
                    }
                    //this cast should always be valid
                    var items = source.Cast<SegmentItemViewModel>().ToList();
                    // IndexOf gives -1 when the item is not in the source, and that index is
                    // passed to SetSelection as is.
                    var index = items.IndexOf(value);
                    var presenter = _actionView as IItemsContainer;
                    if (presenter != null)
                    {
                        presenter.SetSelection(index);
                    }
                }
            }
        }

        /// <summary>
        /// Assigning rebuilds every child view through Initialize, since the colour is applied only
        /// when views are created.
        /// </summary>
        public Color TintColor
        {
            get { return _tintColor; }
            set
            {
                _tintColor = value;
                Initialize();
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Reconfigures the header after construction and rebuilds it; like the four-argument
        /// constructor, it forces the left button to Image.
        /// </summary>
        public void Setup(string actionIconText, ActionType actionType, NavbarButtonType additionalType)
        {
            _actionIconText = actionIconText;
            _actionType = actionType;
            _leftButtonAdditionalType = NavbarButtonType.Image;
            _rightButtonAdditionalType = additionalType;

            Initialize();
        }

        #endregion Methods

        #region Methods

        /// <summary>
        /// Reads attribute index 0 as the left icon text, index 2 as the action type and index 3 as
        /// the right button type; a missing int defaults to 0, which gives Title for the action
        /// type. The left type is always Image.
        /// </summary>
        private void ParseAttributes(IAttributeSet attrs)
        {
            var typedArray = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.NavigationHeader, 0, 0);
            try
            {
                _actionIconText = typedArray.GetString(0);
                _actionType = (ActionType)Enum.ToObject(typeof(ActionType), typedArray.GetInt(2, 0));
				_leftButtonAdditionalType = NavbarButtonType.Image;
                _rightButtonAdditionalType = (NavbarButtonType)Enum.ToObject(typeof(NavbarButtonType), typedArray.GetInt(3, 0));
            }
            finally
            {
                // Recycled in finally so the typed array is returned even if reading it fails.
                typedArray.Recycle();
            }
        }

        /// <summary>
        /// Converts density-independent pixels to pixels, rounding to nearest: at density 2.0, 14
        /// dp gives 14*2+0.5 = 28.5, truncated to 28; at density 1.5, 2 dp gives 3.5, truncated to
        /// 3.
        /// </summary>
        private int PixelsFromDp(float dps)
        {
            if (!_dpScale.HasValue)
            {
                _dpScale = Context.Resources.DisplayMetrics.Density;
            }

            return (int)(dps * _dpScale + 0.5f);
        }

        /// <summary>
        /// Tears down and rebuilds the whole header. Order matters: the views must exist before the
        /// builder is given them, and Build then adds them to this layout through the strategy for
        /// the current action type.
        /// </summary>
        private void Initialize()
        {
            //reset view
            RemoveAllViews();
            _additionalView = null;

            _handler = new Handler();
            // Two dp; the same value is the stroke width and the offset OnDraw uses to keep the
            // line inside the bounds.
            _bottomBorderHeight = PixelsFromDp(2);
            _bottomBorderPaint.Color = _bottomBorderColor;
            _bottomBorderPaint.StrokeWidth = _bottomBorderHeight;

            _actionIconView = CreateButtonView(_leftButtonAdditionalType, ActionIcon);
            _actionView = CreateActionViewForType(_actionType);
            _additionalView = CreateButtonView(_rightButtonAdditionalType, AdditionalText);

            // The proxies read the command properties at click time, so commands set after Build
            // are still used.
            _builder = BuilderForType(_actionType)
                .WithActionIcon(_actionIconView)
                .WithAction(_actionView)
                .WithActionClickCommand(new CommandProxy(() => ActionClickCommand))
                .WithAdditionalAction(_additionalView)
                .WithAdditionalCommand(new CommandProxy(() => AdditionalClickCommand));

            _builder.Build();
        }

        public enum ActionType
        {
            Title,
            Segmented,
            Tabbed
        }

        /// <summary>
        /// Text gets 14 dp side padding and is Gone when blank; Icon uses the icon typeface; Image
        /// is a 56 by 56 dp centred ImageView tinted with TintColor. Any other type, such as None,
        /// returns null, which the builder turns into an empty container with no background or
        /// click handler.
        /// </summary>
        private View CreateButtonView(NavbarButtonType type, string text)
        {
            View view = null;

			if(type == NavbarButtonType.Text)
			{
				view = CreateStyledTextView(type);
				view.SetPadding(PixelsFromDp(14), 0, PixelsFromDp(14), 0);
				(view as TextView).Text = text;
				view.Visibility = string.IsNullOrWhiteSpace(text) ? ViewStates.Gone : ViewStates.Visible;
			}
			else if(type == NavbarButtonType.Icon)
			{
				view = CreateStyledTextView(type);
				view.SetPadding(PixelsFromDp(14), 0, PixelsFromDp(14), 0);
				(view as TextView).Text = text;
			}
			else if(type == NavbarButtonType.Image)
			{
				view = new ImageView(Context) { LayoutParameters = new FrameLayout.LayoutParams(PixelsFromDp(56), PixelsFromDp(56)) };
				(view as ImageView).SetScaleType(ImageView.ScaleType.Center);
				(view as ImageView).SetColorFilter(TintColor, PorterDuff.Mode.SrcIn);
				if (text != null)
				{
					var pngName = System.IO.Path.GetFileNameWithoutExtension(text);
					var resIDInt = Context.Resources.GetIdentifier(pngName, "drawable", Context.PackageName);
					(view as ImageView).SetImageResource(resIDInt);
				}
			}

            return view;
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            // Places the stroke's centre half its width above the bottom edge so all of it is
            // visible: with Height 112 and a 4 px border, y is 110 and the line covers 108 to 112.
            var y = Height - _bottomBorderHeight / 2;
            canvas.DrawLine(0, y, Width, y, _bottomBorderPaint);
        }

        private View CreateActionViewForType(ActionType type)
        {
            // Centre content wraps its size and is centred horizontally in the root.
            var layout = new RelativeLayout.LayoutParams(global::Android.Views.ViewGroup.LayoutParams.WrapContent, global::Android.Views.ViewGroup.LayoutParams.WrapContent);
            layout.AddRule(LayoutRules.CenterHorizontal);

            switch (type)
            {
                case ActionType.Title:
                    var nameTextView = CreateStyledTextView();

                    // The title is black, while the button text views take TintColor.
                    nameTextView.SetTextColor(Color.Black);
                    nameTextView.LayoutParameters = layout;
                    nameTextView.Text = TitleText;

                    return nameTextView;
                case ActionType.Segmented:
                    return new ColoredSpinner(Context)
                    {
                        LayoutParameters = layout,
                        ItemTemplateId = Resource.Layout.segment_spinner_item,
                        DropDownItemTemplateId = Resource.Layout.segment_spinner_dropdown_item
                    };
                case ActionType.Tabbed:
                    var tabView = TabView.Create(Context);
                    tabView.LayoutParameters = layout;

                    return tabView;
                default:
                    // Only the three ActionType members are handled; any other cast value throws.
                    throw new ArgumentException("type");
            }
        }

        /// <summary>
        /// Must cover the same ActionType members as CreateActionViewForType, since each strategy
        /// lays out its matching centre view.
        /// </summary>
        private NavigationLayoutBuilder BuilderForType(ActionType type)
        {
            switch (type)
            {
                case ActionType.Title:
                    return NavigationLayoutBuilder.CreateStaticTextBuilder(Context, this);
                case ActionType.Segmented:
                    return NavigationLayoutBuilder.CreateSegmentedBuilder(Context, this);
                case ActionType.Tabbed:
                    return NavigationLayoutBuilder.CreateTabbedBuilder(Context, this);
                default:
                    throw new ArgumentException("type");
            }
        }

        /// <summary>
        /// Icon uses the schedule typeface and Text uses Roboto-Regular; any other type leaves the
        /// font null. Every styled view is 18 sp, vertically centred and tinted.
        /// </summary>
        private TextView CreateStyledTextView(NavbarButtonType type = NavbarButtonType.Text)
        {
            Typeface font = null;

            if(type == NavbarButtonType.Icon)
            {
                font = _typefaceManager.GetTypeface("schedule");
            }

			if (type == NavbarButtonType.Text)
            {
                font = _typefaceManager.GetTypeface("Roboto-Regular");
            }

            var textView = new TextView(Context);

            textView.SetTypeface(font, TypefaceStyle.Normal);
            textView.SetTextSize(ComplexUnitType.Sp, 18f);
            textView.Gravity = GravityFlags.CenterVertical;
            textView.SetTextColor(TintColor);
            return textView;
        }

        /// <summary>
        /// _disposed makes repeated calls dispose the child views only once; the base Dispose still
        /// runs each time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    foreach (var disposable in new[] { _actionIconView, _actionView })
                    {
                        disposable?.Dispose();
                    }
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion Methods

        #region Nested Classes

        /// <summary>
        /// Resolves the real command through the accessor on every call, so it reflects the
        /// header's current property; CanExecute is false while no command is set.
        /// </summary>
        private class CommandProxy : ICommand
        {
            private Func<ICommand> _sourceAccessor;

            public CommandProxy(Func<ICommand> commandAccessor)
            {
                _sourceAccessor = commandAccessor;
            }

            private ICommand Source
            {
                get { return _sourceAccessor(); }
            }

            bool ICommand.CanExecute(object parameter)
            {
                return Source != null && Source.CanExecute(parameter);
            }

            event EventHandler ICommand.CanExecuteChanged
            {
                // Subscriptions go to the command present when add or remove is called.
                add { Source.CanExecuteChanged += value; }
                remove { Source.CanExecuteChanged -= value; }
            }

            void ICommand.Execute(object parameter)
            {
                Source.Execute(parameter);
            }
        }

        #endregion Nested Classes
    }
}
