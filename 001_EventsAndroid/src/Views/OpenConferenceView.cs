/*
 * Shows an imported conference under a header that collapses as the user scrolls. OnCreate injects
 * the views with Cheeseknife, measures the header image and toolbar heights, and then sets up the
 * gradient background, the toolbar and the scroll view. Each scroll change recomputes the toolbar
 * and tint opacity, the icon fade, the background parallax and the title's position, scale and
 * line count from scrollY. From OnResume to OnPause it closes itself when the view model reports
 * that loading completed, and presents incoming notifications through a receiver whose
 * registration is disposed on pause. Leaving with back or home also cancels loading.
 */
using System;
using Android.Animation;
using Android.App;
using Android.Content.PM;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Events.Android.Controls;
using Events.Android.Services.Notifications;
using Events.Android.Utils;
using Events.ViewModels;
using Com.Lilarcor.Cheeseknife;
using Math = System.Math;
using Toolbar = Android.Support.V7.Widget.Toolbar;

using Resource = Events.Android.Resource;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Events.Android.Views
{
    /// <summary>
    /// A view containing the information about an imported conference.
    /// </summary>
    [Activity(Label = "OpenConferenceView", Theme = "@style/Theme.Bravodor.OpenConference", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OpenConferenceView : BaseActivity<OpenConferenceViewModel>, IObservableScrollViewCallbacks
    {
        static readonly double LN2 = Math.Log(2);
        /// <summary>
        /// Chosen so the title scale in UpdateFlexibleSpaceText is exactly 1 at progress 1: ln(3)/2
        /// + (1 - ln(3)/2) = 1, while progress 0 gives ln(2)/2 + 0.451 ≈ 0.797.
        /// </summary>
        static readonly double LayoutScaleAddition = 1 - Math.Log(3) / 2;

        /// <summary>
        /// These views are filled by Cheeseknife.Inject in OnCreate, so they are null before it,
        /// and they are released again in OnDestroy.
        /// </summary>
        [InjectView(Resource.Id.scroll)] ObservableScrollViewWithFling _scrollView;
        [InjectView(Resource.Id.title)] TextView _title;
        [InjectView(Resource.Id.toolbar)] Toolbar _toolbar;
        [InjectView(Resource.Id.header_title_layout)] LinearLayout _tintLayer;
        [InjectView(Resource.Id.header_icon)] ImageView _icon;
        [InjectView(Resource.Id.background)] View _background;
        [InjectView(Resource.Id.header_title)] LinearLayout _titleLayout;
        [InjectView(Resource.Id.toolbar_shadow)] View _toolbarShadow;
        [InjectView(Resource.Id.progress_view)] ProgressBar _progressView;

        /// <summary>
        /// Pixel heights measured in OnCreate; their difference is the scroll distance over which
        /// the header collapses.
        /// </summary>
        int _imageHeight;
        int _toolbarHeight;
        IDisposable _notificationsregistration;
        Color _toolbarColor;

        /// <summary>
        /// Loads the view resources and configures the view components.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            // Set before base.OnCreate on Lollipop and later; the window must draw the system bar
            // backgrounds for SetStatusBarColor in ConfigureToolbarView to take effect.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Window.AddFlags(WindowManagerFlags.LayoutInScreen);
            }

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.OpenConferenceView);

            // Must follow SetContentView, because the injected views are looked up in the inflated
            // layout.
            Cheeseknife.Inject(this);

            _imageHeight = Resources.GetDimensionPixelSize(Resource.Dimension.flexible_space_image_height);
            _progressView.IndeterminateDrawable.SetColorFilter(Resources.GetColor(Resource.Color.progress_tint), PorterDuff.Mode.SrcIn);

            SetupBackgroundGradient();
            ConfigureToolbarView();
            ConfigureScrollView();
        }

        protected override void OnDestroy()
        {
            Cheeseknife.Reset(this);
            base.OnDestroy();
        }

        void SetupBackgroundGradient()
        {
            // The background is a left-to-right gradient between two colors derived from the
            // conference color.
            var baseColor = Color.ParseColor(ViewModel.ConferenceColorHexString).Blur(0.2f);
            var colors = new[]
            {
                baseColor.ToArgb(),
                baseColor.Blend().ToArgb()
            };
            using (var drawable = new GradientDrawable(GradientDrawable.Orientation.LeftRight, colors))
            {
                _background.SetBackground(drawable);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            ViewModel.LoadingCompleted += OnConferenceLoadingCompleted;

            // Notifications that arrive while the activity is in the foreground are shown by
            // BasicNotificationPresenter; the registration returned by StartReceive is disposed in
            // OnPause.
            var receiver = new BasicNotificationsReceiver(this, 10);
            receiver.NotificationReceived += new BasicNotificationPresenter(this).Handler;
            _notificationsregistration = receiver.StartReceive();
        }

        void OnConferenceLoadingCompleted(object sender, EventArgs e)
        {
            Finish();
        }

        protected override void OnPause()
        {
            ViewModel.LoadingCompleted -= OnConferenceLoadingCompleted;
            _notificationsregistration.Dispose();
            base.OnPause();
        }

        void ConfigureScrollView()
        {
            _scrollView.SetScrollViewCallbacks(this);
            _scrollView.OverScrollMode = OverScrollMode.Never;

            // Lays out the title for scroll position 0 once the title has been laid out, so the
            // header starts out expanded before any scroll event arrives.
            _title.AddOnGlobalLayoutAction(() => UpdateFlexibleSpaceText(0));
        }

        void ConfigureToolbarView()
        {
            _toolbarColor = Color.ParseColor(ViewModel.ConferenceColorHexString);

            SetSupportActionBar(_toolbar);
            SupportActionBar.SetDisplayShowTitleEnabled(false);

            _toolbar.SetBackgroundColor(_toolbarColor);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Window.SetStatusBarColor(_toolbarColor.Blur(0.4f));
            }

            using (TypedValue typedValue = new TypedValue())
            {
                // Resolves the theme's action bar size into pixels, to be used as the collapsed
                // header height.
                Theme.ResolveAttribute(Resource.Attribute.actionBarSize, typedValue, true);
                _toolbarHeight = TypedValue.ComplexToDimensionPixelSize(typedValue.Data, Resources.DisplayMetrics);
            }

            // The toolbar starts fully transparent so the header shows through until the user
            // scrolls past it.
            SetBackgroundAlpha(_toolbar, 0, _toolbarColor);

            using (var drawable = Resources.GetDrawable(Resource.Drawable.abc_ic_ab_back_holo_dark_am_mtrl_alpha))
            {
                drawable.SetColorFilter(Color.White, PorterDuff.Mode.SrcIn);
                _toolbar.NavigationIcon = drawable;
            }
        }

        public override bool OnOptionsItemSelected(global::Android.Views.IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    // Home goes through OnBackPressed, so the loading is cancelled as well.
                    OnBackPressed();
                    break;

                default:
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ViewModel.CancelLoading();
        }

        void SetBackgroundAlpha(View view, float alpha, Color baseColor)
        {
            // Alpha is clamped to 0..255, for example 0.5 gives 127 and -0.13 gives 0; Color is a
            // struct passed by value, so the caller's color keeps its alpha.
            var q = (byte)Math.Min(255, Math.Max(0, (int)(alpha * 255)));
            baseColor.A = q;
            view.SetBackgroundColor(baseColor);
        }

        ObjectAnimator BuildAnimation(View view, float from, float to)
        {
            // Animates the view's vertical offset from one value to another.
            return ObjectAnimator.OfFloat(view, "TranslationY", from, to);
        }

        AnimatorSet BuildAnimatorSet(int duration, params ObjectAnimator[] animators)
        {
            // Plays all the given animators at the same time with an accelerate-decelerate curve
            // and a shared duration.
            var animSet = new AnimatorSet();
            animSet.PlayTogether(animators);
            animSet.SetInterpolator(AnimationUtils.LoadInterpolator(this, global::Android.Resource.Interpolator.AccelerateDecelerate));
            animSet.SetDuration(duration);

            return animSet;
        }

        #region Scroll callbacks

        void IObservableScrollViewCallbacks.OnScrollChanged(int scrollY, bool firstScroll, bool dragging)
        {
            // The toolbar switches straight between transparent and opaque at the point where the
            // header has collapsed to the toolbar's height.
            if (scrollY >= _imageHeight - _toolbarHeight)
            {
                SetBackgroundAlpha(_toolbar, 1, _toolbarColor);
            }
            else
            {
                SetBackgroundAlpha(_toolbar, 0, _toolbarColor);
            }

            // With image height 300 and toolbar height 56 the divisor is 216: scrollY 100 gives 1
            // - 144/216 ≈ 0.33, scrollY 0 gives about -0.13, which SetBackgroundAlpha clamps to 0,
            // and scrollY 244 or more gives 1.
            float alpha = 1 - Math.Max(0.0f, _imageHeight - _toolbarHeight - scrollY) / (_imageHeight - _toolbarHeight * 1.5f);
            SetBackgroundAlpha(_tintLayer, alpha, _toolbarColor);

            // The value e^(1 - alpha) - 1 - ln 2 reaches zero at a tint alpha of about 0.47, so
            // the icon has faded out completely before the tint layer is half opaque; alpha 0.33
            // gives about 0.25.
            _icon.Alpha = Math.Max((float)(Math.Exp(1 - alpha) - 1 - LN2), 0);

            // Visibility is only assigned when it differs from the current state.
            if (_icon.Alpha == 0)
            {
                if (_icon.Visibility == ViewStates.Visible)
                    _icon.Visibility = ViewStates.Invisible;
            }
            else if (_icon.Visibility != ViewStates.Visible)
            {
                _icon.Visibility = ViewStates.Visible;
            }
            // The background moves at half the scroll speed for a parallax effect; integer
            // division makes scrollY 101 give 50.
            _background.TranslationY = scrollY / 2;
            UpdateFlexibleSpaceText(scrollY);
        }

        void UpdateFlexibleSpaceText(int scrollY)
        {
            // Clamping to 0..imageHeight keeps overscroll and large offsets from pushing the
            // progress outside its range.
            var adjustedScrollY = scrollY;
            if (scrollY < 0)
            {
                adjustedScrollY = 0;
            }
            else if (scrollY > _imageHeight)
            {
                adjustedScrollY = _imageHeight;
            }

            // Progress runs from 1 when at the top to 0 once the header has collapsed, and
            // negative values are cut to 0: with heights 300 and 56, scrollY 122 gives (244 -
            // 122)/244 = 0.5.
            var translationProgress = (_imageHeight - _toolbarHeight - adjustedScrollY) / (float)(_imageHeight - _toolbarHeight);
            translationProgress = translationProgress >= 0 ? translationProgress : 0;

            // The shadow below the toolbar is shown only when the header is fully collapsed.
            if (translationProgress == 0 && _toolbarShadow.Visibility != ViewStates.Visible)
            {
                _toolbarShadow.Visibility = ViewStates.Visible;
            }
            else if (translationProgress > 0 && _toolbarShadow.Visibility != ViewStates.Gone)
            {
                _toolbarShadow.Visibility = ViewStates.Gone;
            }

            float progress = translationProgress;

            // The title's vertical offset is 60% of the image height scaled by progress: 180 × 0.5
            // = 90 pixels for the example above.
            int titleTop = (int)(_imageHeight * 0.6f);
            int titleTranslation = (int)(titleTop * progress);
            _titleLayout.TranslationY = titleTranslation;

            var titleScale = (float)(Math.Log(translationProgress + 2) / 2 + LayoutScaleAddition);

            // A pivot at the top-left corner makes the title shrink toward the toolbar instead of
            // toward its center.
            _titleLayout.PivotX = 0;
            _titleLayout.PivotY = 0;
            _titleLayout.ScaleX = titleScale;
            _titleLayout.ScaleY = titleScale;

            // A value of -1 means the line count stays as it is. TextView.MaxLines can only be
            // read from API 16, the level after IceCreamSandwichMr1, so older devices always use
            // one line, while newer ones switch at a progress of 0.25, and only when the current
            // count differs.
            int maxLines = -1;
            if (Build.VERSION.SdkInt > BuildVersionCodes.IceCreamSandwichMr1)
            {
                if (translationProgress <= 0.25 && _title.MaxLines == 2)
                {
                    maxLines = 1;
                }
                else if (translationProgress > 0.25 && _title.MaxLines == 1)
                {
                    maxLines = 2;
                }
            }
            else
            {
                maxLines = 1;
            }

            if (maxLines != -1)
            {
                // A zero delay queues the change on the UI thread to run after the current layout
                // or scroll callback has returned.
                _title.PostDelayed(() => _title.SetMaxLines(maxLines), 0);
            }
        }

        /// <summary>
        /// Touch down, up and cancel events need no handling here; the header follows
        /// OnScrollChanged alone.
        /// </summary>
        void IObservableScrollViewCallbacks.OnDownMotionEvent()
        {
        }

        void IObservableScrollViewCallbacks.OnUpOrCancelMotionEvent(ScrollState scrollState)
        {
        }

        #endregion
    }
}
