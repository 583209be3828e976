/*
 * An overlay text panel. At first the description shows at most eight lines, pushed to the bottom
 * of a scroll view by top padding, with a gradient and a "continue reading" label. Tapping the
 * label, or dragging up, slides the text to maxScrollToPosition, removes the gradient and darkens
 * the background. Releasing a downward drag short of that point slides back and restores the
 * eight-line collapsed state. The first OnLayout computes the padding and limit once, and attaches
 * the touch, scroll and click handlers only when the text is longer than eight lines. Flags set in
 * OnTouch and the click handler let the Scrolled handler hold the offset at maxScrollToPosition. A
 * slide prepared on finger release is played by ScrollStopped.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Cirrious.CrossCore;
using Events.Analytics;
using Events.Android.Animations;
using Events.Android.Utils;
using Events.Util;
using Events.Utils;
using System;
using Android.Graphics;

namespace Events.Android.Controls
{
    public class SliderTextView : RelativeLayout, View.IOnTouchListener
    {
        #region Constants

        /// <summary>
        /// Duration in milliseconds for a slide across the full ScrollContent height;
        /// GetAnimationDuration scales it down for shorter moves.
        /// </summary>
        const long fullAnimationDuration = 300;
        const int minVisibleLines = 8;
        /// <summary>
        /// Alpha (0–255) of the black background once fully expanded.
        /// </summary>
        const int maxBackgroundAlpha = 150;
        /// <summary>
        /// Pixels kept clear above the text when it is fully scrolled up, used by
        /// SetMaxScrollToPosition.
        /// </summary>
        const int topMargin = 45;
        const int maxLines = 8;
        const byte zero = 0x00;

        #endregion

        #region Fields

        private TypefacedTextView _description;
        private ScrollViewWithScrolledEvent _scrollContent;
        private View _gradient;
        private TypefacedTextView _continueTextView;
        /// <summary>
        /// -1 means not yet computed. SetMaxScrollToPosition only computes while the value is zero
        /// or less, so the first positive result is kept.
        /// </summary>
        private float maxScrollToPosition = -1;
        private float previousY;
        private bool isToUp;
        private bool isScrolledToUp;
        private bool isScrolledToDown;
        private bool isContentSet;
        /// <summary>
        /// Slide prepared in OnTouch on finger release and started by ScrollStopped; null when none
        /// is pending.
        /// </summary>
        private SlideAnimation animation;

        #endregion

        #region Constructor

        public SliderTextView(
            Context context, 
            IAttributeSet attrs, 
            int defStyle) : base(context, attrs, defStyle)
        {
        }

        public SliderTextView(
            Context context, 
            IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SliderTextView(
            Context context) : base(context)
        {
        }

        #endregion

         #region Properties

        public TypefacedTextView Description
        {
            get
            {
                if (_description == null)
                {
                    _description = FindViewById<TypefacedTextView>(Resource.Id.sliderTextView);
                }
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public ScrollViewWithScrolledEvent ScrollContent
        {
            get
            {
                if (_scrollContent == null)
                {
                    _scrollContent = FindViewById<ScrollViewWithScrolledEvent>(Resource.Id.sliderScrollViewContainer);
                }
                return _scrollContent;
            }
            set
            {
                _scrollContent = value;
            }
        }

        public View Gradient
        {
            get
            {
                if (_gradient == null)
                {
                    _gradient = FindViewById<View>(Resource.Id.gradientView);
                }
                return _gradient;
            }
            set
            {
                _gradient = value;
            }
        }

        /// <summary>
        /// The first lookup also sets the label text.
        /// </summary>
        public TypefacedTextView ContinueTextView
        {
            get
            {
                if (_continueTextView == null)
                {
                    _continueTextView = FindViewById<TypefacedTextView>(Resource.Id.continueReading);
                    _continueTextView.Text = Strings.Continue_reading_text;
                }
                return _continueTextView;
            }
            set
            {
                _continueTextView = value;
            }
        }

        #endregion

        #region Overrides

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Setup runs on the first layout pass only, when line count and heights are available.
            // The padding change is posted, so it applies after this pass instead of in the middle
            // of it.
            if (!this.isContentSet)
            {
                SetMaxScrollToPosition();

                if (Description.LineCount > minVisibleLines)
                {
                    EnableContinueReadingOption();
                }
                else
                {
                    ContinueTextView.Visibility = ViewStates.Gone;
                    ScrollContent.EnableScrolling = false;
                }

                Description.Post(() =>
                {
                    Description.SetPadding(Description.PaddingLeft, GetTopDescriptionPadding(), Description.PaddingRight, Description.PaddingBottom);
                });

                this.isContentSet = true;
            }

            base.OnLayout(changed, l, t, r, b);
        }

        #endregion

        #region Methods

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
        }

        private void UnsubscribeFromEvents()
        {
            ScrollContent.SetOnTouchListener(null);
            ScrollContent.Scrolled -= ScrollContent_Scrolled;
            ScrollContent.ScrollStopped -= ScrollContent_ScrollStopped;
            ContinueTextView.Click -= ContinueTextView_Click;
        }

        /// <summary>
        /// The line cap is also posted to run after the current layout. The touch listener and
        /// handlers are attached only here, so short texts stay static.
        /// </summary>
        private void EnableContinueReadingOption()
        {
            Description.Post(() =>
            {
                Description.SetMaxLines(maxLines);
            });

            ScrollContent.SetOnTouchListener(this);
            ScrollContent.Scrolled += ScrollContent_Scrolled;
            ScrollContent.ScrollStopped += ScrollContent_ScrollStopped;
            ContinueTextView.Click += ContinueTextView_Click;
        }

        /// <summary>
        /// Expands on tap. It removes the line cap and hides the label. After the next layout it
        /// slides ScrollContent from its current offset to maxScrollToPosition, then clears the
        /// gradient, sets the full background and reports an analytics event. isScrolledToUp makes
        /// the Scrolled handler stop the offset from running past the end.
        /// </summary>
        private void ContinueTextView_Click(object sender, EventArgs e)
        {
            // release lines count restriction
            Description.SetMaxLines(int.MaxValue);
            // hide continue text view
            ContinueTextView.Visibility = ViewStates.Gone; 
            // recalculate maxscroll position
            SetMaxScrollToPosition();

            isScrolledToUp = true;

            ScrollContent.Post(() =>
            {
                SetMaxScrollToPosition();

                var animation = new SlideAnimation(ScrollContent, maxScrollToPosition, ScrollContent.ScrollY);
                animation.Duration = fullAnimationDuration;
                animation.AnimationEnd += (animSender, animEvArgs) =>
                    {
                        // hide overlay
                        Gradient.Alpha = 0;
                        // show background
                        this.SetBackgroundColor(new Color(zero, zero, zero, (byte)maxBackgroundAlpha));
                    };

                ScrollContent.StartAnimation(animation);

                Mvx.Resolve<IAnalyticsService>().TrackAndroidGalleryTextRead(String.Empty);
            });
        }

        private void ScrollContent_Scrolled(object sender, ScrollChangedEventArgs e)
        {
            var scrollView = sender as ScrollViewWithScrolledEvent;

            // Background alpha tracks scroll progress. For example, scrollY 100 with a limit of
            // 200 gives 0.5 × 150 = 75, capped at 150. The gradient fades by the same ratio (1 −
            // 0.5 = 0.5), but only while the limit is positive.
            int scrollY = e.CurrentOrigin.Vertical;

            SetMaxScrollToPosition();

            this.SetBackgroundColor(
                new Color(
                    zero,
                    zero,
                    zero,
                    (byte)Math.Min(
                        (scrollY / maxScrollToPosition) * maxBackgroundAlpha,
                        maxBackgroundAlpha)
                )
            );

            if (maxScrollToPosition > 0)
            {
                Gradient.Alpha = Math.Max(1 - (scrollY / maxScrollToPosition), 0);
            }

            // Each flag holds the offset at maxScrollToPosition from one side: isScrolledToUp
            // stops it going past, isScrolledToDown stops it falling below. The next Move in
            // OnTouch clears both.
            if (isScrolledToUp && scrollY > maxScrollToPosition)
            {
                scrollView.ScrollTo(scrollView.ScrollX, maxScrollToPosition.ToInt());
            }

            if (isScrolledToDown && scrollY < maxScrollToPosition)
            {
                scrollView.ScrollTo(scrollView.ScrollX, maxScrollToPosition.ToInt());
            }
        }

        /// <summary>
        /// Plays the pending slide once scrolling stops. Its duration scales with the distance left
        /// to travel: to the end when expanding, to zero otherwise. For example, ScrollY 120 on a
        /// 600 px view gives 300 × 120 / 600 = 60 ms. The field is then cleared so the slide plays
        /// once.
        /// </summary>
        private void ScrollContent_ScrollStopped(object sender, EventArgs e)
        {
            if (animation != null)
            {
                animation.StartOffset = ScrollContent.ScrollY;

                if (isScrolledToUp)
                {
                    animation.Duration = GetAnimationDuration(maxScrollToPosition - ScrollContent.ScrollY);
                }
                else
                {
                    animation.Duration = GetAnimationDuration(ScrollContent.ScrollY);
                }

                ScrollContent.StartAnimation(animation);
                animation = null;
            }
        }

        /// <summary>
        /// Top padding that leaves only the visible lines at the bottom. For example, height 800
        /// and line height 40 give 800 − 320 − label height for texts over eight lines, and 800 −
        /// 200 = 600 for a five-line text.
        /// </summary>
        private int GetTopDescriptionPadding()
        {
            if (Description.LineCount > minVisibleLines)
            {
                return ScrollContent.Height -
                Description.LineHeight * minVisibleLines -
                ContinueTextView.Height;
            }
            else
            {
                return ScrollContent.Height -
                Description.LineHeight * Description.LineCount;
            }
        }

        /// <summary>
        /// The limit is the smaller of the hidden text height and the room above the visible part
        /// once topMargin is reserved. For example, height 800, visible part 320 and 20 lines of 40
        /// give min(800 − 320, 800 − 45 − 320) = 435.
        /// </summary>
        private void SetMaxScrollToPosition()
        {
            if (maxScrollToPosition <= 0)
            {
                var visibleDescriptionHeight = ScrollContent.Height - GetTopDescriptionPadding();
                var descriptionHeight = Description.LineCount * Description.LineHeight;
                var scrollViewVisibleHeight = ScrollContent.Height - topMargin - visibleDescriptionHeight;


                maxScrollToPosition = Math.Min(descriptionHeight - visibleDescriptionHeight, scrollViewVisibleHeight);
            }
        }

        /// <summary>
        /// A zero or negative distance yields no animation time.
        /// </summary>
        private long GetAnimationDuration(float distance)
        {
            if(distance > 0)
            {
                return (long)(fullAnimationDuration * distance /  ScrollContent.Height);
            }
            return 0;
        }

        #endregion

        #region View.IOnTouchListener implementation

        /// <summary>
        /// Move clears both pinning flags and records the direction: the finger moves up when RawY
        /// decreases. Once content has scrolled while still collapsed, Move expands it. Up acts
        /// only when expanded. An upward release less than a line past the end prepares a slide to
        /// the end. A downward release short of the end prepares a slide back to zero that restores
        /// the collapsed look. Otherwise it just pins the offset. The return value comes from this
        /// layout's own OnTouchEvent.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Move:

                    isScrolledToUp = false;
                    isScrolledToDown = false;

                    isToUp = this.previousY > e.RawY;
                    this.previousY = e.RawY;

                    if (ScrollContent.ScrollY > 0 && ContinueTextView.Visibility != ViewStates.Gone)
                    {
                        // release lines count restricion
                        Description.SetMaxLines(int.MaxValue);
                        // hide continue text view
                        ContinueTextView.Visibility = ViewStates.Gone;
                    }

                    SetMaxScrollToPosition();

                    break;

                case MotionEventActions.Up:

                    previousY = zero;

                    if (ContinueTextView.Visibility == ViewStates.Gone)
                    {
                        if (isToUp)
                        {
                            if (ScrollContent.ScrollY - maxScrollToPosition < Description.LineHeight)
                            {
                                var result = base.OnTouchEvent(e);
                                isScrolledToUp = true;

                                animation = new SlideAnimation(ScrollContent, maxScrollToPosition, -ScrollContent.ScrollY);
                                animation.AnimationEnd += (sender, animEvArgs) =>
                                    {
                                        this.SetBackgroundColor(new Color(zero, zero, zero, (byte)maxBackgroundAlpha));
                                        // hide overlay
                                        Gradient.Alpha = 0;
                                    };
                                return result;

                            }

                        }
                        else if (this.ScrollContent.ScrollY < maxScrollToPosition)
                        {
                            var result = base.OnTouchEvent(e);

                            animation = new SlideAnimation(ScrollContent, 0, ScrollContent.ScrollY);
                            animation.AnimationEnd += (sender, animEvArgs) =>
                            {
                                Description.SetMaxLines(maxLines);
                                ContinueTextView.Visibility = ViewStates.Visible;
                                // hide background
                                this.SetBackgroundColor(new Color(0, 0, 0, 0));
                                // show overlay
                                Gradient.Alpha = 1;
                            };

                            return result;
                        }
                        else
                        {
                            isScrolledToDown = true;
                        }
                    }
                    break;
            }

            return base.OnTouchEvent(e);
        }

        #endregion

    }
}
