/*
 * Horizontal scroll view that pages between equal-width items: on release it compares the finger's
 * raw X at gesture start and end, steps the active index by at most one, and animates to that
 * item's pixel offset. Touch handling runs through its own OnTouch listener, while
 * OnInterceptTouchEvent keeps the parent from taking the gesture. The index-to-offset mapping in
 * OffsetForItem is shared by ScrollTo, SmoothScrollTo and the ScrollFactor queries, so ItemWidth,
 * Margin and MaxItem must be set before any of them give meaningful positions. Scrolled, Touched
 * and Snapped report scroll changes, touch state and every snapping release.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Widget;
using Android.Graphics;
using Android.Views.Animations;
using Events.Android.Services;
using View = Android.Views.View;
using Log = Android.Util.Log;

namespace Events.Android.Controls
{
    public class SnappingHorizontalScrollView : HorizontalScrollView, View.IOnTouchListener, GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// True from Down until the first Move, and again after a snapping Up; read from outside
        /// through Snapping.
        /// </summary>
        bool start = true;
        GestureDetector gestureDetector;
        /// <summary>
        /// Last pixel target computed by ScrollTo or SmoothScrollTo from an item index.
        /// </summary>
        int scrollTo;
        int activeItem;
        /// <summary>
        /// Raw screen X of the finger at the start of the gesture, compared with the release X in
        /// OnTouch.
        /// </summary>
        private float prevScrollX;
        int itemWidth;
        /// <summary>
        /// Divisor for the swipe threshold: a release must move more than ItemWidth / 40 pixels, in
        /// integer division, to change pages.
        /// </summary>
        private static int SWIPE_PAGE_ON_FACTOR = 40;
        private float currentScrollX;
        private bool isScrollingEnabled = true;
        /// <summary>
        /// Cleared at each Up and set by the ActiveItem setter, so OnTouch can tell whether Snapped
        /// was already raised for this release.
        /// </summary>
        private bool activeItemChanged;
        private bool _isSmoothingRightNow;
        private int _x;
        private float _factor ;

        public SnappingHorizontalScrollView(Context context) : base(context)
        {
            Initialize();
        }

        public SnappingHorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public SnappingHorizontalScrollView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        /// <summary>
        /// Sets the sizing before Initialize so offsets are usable from the start; MaxItem caps how
        /// far a forward swipe can go.
        /// </summary>
        public SnappingHorizontalScrollView(Context context, int maxItem, int itemWidth) : base(context)
        {
            MaxItem = maxItem;
            ItemWidth = itemWidth;
            Initialize();
        }

        #region implemeted abstract members of GestureDetector

        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            return false;
        }

        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        public void OnLongPress(MotionEvent e)
        {
        }


        public bool SmoothingRightNow
        {
            get
            {
                return _isSmoothingRightNow;
            }
            set
            {
                _isSmoothingRightNow = value;
            }
        }

        /// <summary>
        /// Raises Scrolled after the base has updated its position, for user drags and programmatic
        /// scrolls alike.
        /// </summary>
        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);

            if (Scrolled != null)
            {
                this.Scrolled(this, new ScrollChangedEventArgs(l, t, oldl, oldt));
            }
        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }
        #endregion

        public event EventHandler<ScrollChangedEventArgs> Scrolled;

        private void Initialize()
        {
            gestureDetector = new GestureDetector(this);
            // The view registers itself as its own touch listener, so OnTouch sees each event
            // before HorizontalScrollView's own touch handling.
            this.SetOnTouchListener(this);
            // Goes through the private setter, so Snapped is raised with index 0 during
            // construction, before any handler can be attached.
            ActiveItem = 0;


        }

        #region IOnTouchListener implementation

        public bool TouchEventsDisabled { get; set; }

        /// <summary>
        /// Returning false lets HorizontalScrollView drag and fling as usual; only a release with
        /// SnappingEnabled returns true, which consumes the Up so the base view never handles it
        /// and only the snap animation moves the content.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (TouchEventsDisabled)
            {
                return false;
            }

            // Despite its name this holds the finger's raw screen X, not a scroll offset.
            var scrollX = (int)e.RawX;
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    // A new touch marks any programmatic smooth scroll as no longer running.
                    SmoothingRightNow = false;
                    InvokeTouched(true);
                    prevScrollX = scrollX;
                    start = true;
                    break;
                case MotionEventActions.Move:
                    SmoothingRightNow = false;
                    InvokeTouched(true);
                    // Down records the start point and the first Move after it records it again;
                    // start is reset on Down and on Up with snapping enabled.
                    if (start)
                    {
                        prevScrollX = scrollX;
                        start = false;
                    }
                    break;
                case MotionEventActions.Cancel:
                    InvokeTouched(false);
                    break;
                case MotionEventActions.Up:
                    activeItemChanged = false;
                    InvokeTouched(false);
                    if (SnappingEnabled)
                    {
                        start = true;
                        currentScrollX = scrollX;
                        // Example: ItemWidth 400 gives a threshold of 10 px; a leftward move of 30
                        // px advances, a rightward move of 30 px goes back, and a move of 5 px
                        // stays put. ItemWidth below 40 gives threshold 0, so any movement pages.
                        var pageOnWidth = ItemWidth / SWIPE_PAGE_ON_FACTOR;
                        // The finger moved left, so the next item is shown unless the index is
                        // already MaxItem - 1.
                        if (prevScrollX - currentScrollX > pageOnWidth)
                        {
                            if (ActiveItem < (MaxItem - 1))
                            {
                                ActiveItem = ActiveItem + 1;
                            }
                        }
                        else if (currentScrollX - prevScrollX > pageOnWidth)
                        {
                            if (ActiveItem > 0)
                            {
                                ActiveItem = ActiveItem - 1;
                            }
                        }

                        else
                        {
                            // The movement was too small, so the view returns to the current
                            // item's offset.
                            this.SmoothScrollTo(this.activeItem, 0);
                        }

                        Log.Debug("Swipe", "ActiveItem = {0}", ActiveItem);
                        // Calls this class's SmoothScrollTo(int, float) rather than the base (int,
                        // int) overload, because C# prefers applicable methods declared in the
                        // derived type; the index is therefore turned into a pixel offset.
                        this.SmoothScrollTo(this.activeItem, 0);

                        // If neither branch went through the setter (small move, or already at an
                        // end), assigning the same index raises Snapped, so each snapping release
                        // raises it exactly once.
                        if (!activeItemChanged)
                        {
                            ActiveItem = this.activeItem;
                        }

                        return true;
                    }
                    break;
            }

            return false;
        }

        #endregion

        public bool SnappingEnabled { get; set; }
        public bool FixedX { get; set; }

        /// <summary>
        /// True between a Down and the first Move and after a snapping release; false while a drag
        /// is in progress.
        /// </summary>
        public bool Snapping
        {
            get { return start; }
        }

        /// <summary>
        /// Item count; a forward swipe stops at index MaxItem - 1.
        /// </summary>
        public int MaxItem { get; set; }

        /// <summary>
        /// Pixels subtracted from every item offset except item 0's.
        /// </summary>
        public int Margin { get; set; }

        private void InvokeTouched(bool touched)
        {
            var handler = Touched;
            if (handler != null)
            {
                handler(this, new ScrollViewWithScrolledEvent.TouchEventArgs(touched));
            }
        }


        public event EventHandler<ScrollViewWithScrolledEvent.TouchEventArgs> Touched;

        public int ActiveItem
        {
            get
            {
                return activeItem;
            }
            // Private: outside code changes the index only through ScrollTo or SmoothScrollTo,
            // which write the field directly and raise no Snapped.
            private set
            {
                // Workaround for secondry double scroll swipe
                // due to multiple UP events with SnappingEnabled true
                activeItemChanged = true;

                activeItem = value;

                var handler = Snapped;
                if (handler != null)
                {
                    handler(this, new SnappedEventArgs(activeItem));
                }
            }
        }

        public int ItemWidth
        {
            get
            {
                return this.itemWidth;
            }
            set
            {
                itemWidth = value;
            }
        }

        public event EventHandler<SnappedEventArgs> Snapped;


        /// <summary>
        /// Enables or disables the scrolling.
        /// </summary>
        public bool ScrollingEnabled
        {
            get { return this.isScrollingEnabled; }
            set { this.isScrollingEnabled = value; }
        }

        public sealed class SnappedEventArgs : EventArgs
        {
            public SnappedEventArgs(int index)
            {
                this.ActiveIndex = index;
            }

            public int ActiveIndex { get; private set; }
        }

        /// <summary>
        /// Left edge in pixels of item i: 0 for the first item, else i * ItemWidth - Margin.
        /// Example: ItemWidth 300 and Margin 20 give 280 for item 1 and 580 for item 2, so the
        /// first step is 280 px and later steps 300 px.
        /// </summary>
        private int OffsetForItem(int i)
        {
            var x = (int)scrollTo;

            if (i == 0)
            {
                x = 0;
            }
            else
            {
                x = i * ItemWidth;
                x -= Margin;
            }
            return x;
        }

        /// <summary>
        /// Like OffsetForItem but shifted 2 dp left and ignoring Margin unless considerMargin is
        /// set, which adds Margin minus another 2 dp. Example with 2 dp = 4 px, ItemWidth 300,
        /// Margin 20: item 1 gives 296, or 312 with considerMargin.
        /// </summary>
        private int OffsetForHighlight(int i, bool considerMargin = false)
        {
            var x = (int)scrollTo;

            if (i == 0)
            {
                x = -(int)DimensionCalculator.Instance.PixelsFromDP(2);
            }
            else
            {
                x = i * ItemWidth - (int)DimensionCalculator.Instance.PixelsFromDP(2);
                if (considerMargin)
                {
                    x += Margin - (int)DimensionCalculator.Instance.PixelsFromDP(2);
                }
            }
            return (int)x;
        }

        /// <summary>
        /// Fraction of the way from the active item's highlight offset to the next one. Example
        /// with 2 dp = 4 px and ItemWidth 300: active item 1 at 296, next at 596, ScrollX 446 gives
        /// 150 / 300 = 0.5. Returns 0 when aligned, when ActiveItem is not below MaxItem, or when
        /// ItemWidth is 0; ScrollX left of the offset gives a negative value.
        /// </summary>
        public float ScrollFactorForHighlight()
        {

            var offset = OffsetForHighlight(ActiveItem);
            var scrollX = this.ScrollX;

            if (scrollX != offset)
            {

                if (ActiveItem < MaxItem)
                {
                    float nextItemOffset = OffsetForHighlight(ActiveItem + 1);
                    float diff = nextItemOffset - offset;

                    if (diff == 0)
                        return 0;

                    return (scrollX - offset) / diff;
                }

                return 0;
            }

            return 0;
        }

        /// <summary>
        /// Index of the span holding ScrollX, assuming it lies within one item of ActiveItem: the
        /// active item when at or past its offset, otherwise the one before. Matches the second
        /// branch of ScrollFactor.
        /// </summary>
        public int ActiveItemForFactor()
        {
            var offset = OffsetForItem(ActiveItem);
            var scrollX = this.ScrollX;

            if (scrollX >= offset)
            {
                return ActiveItem;
            }

            return ActiveItem - 1;
        }

        /// <summary>
        /// Fraction through the span holding ScrollX, measured from ActiveItem or, when ScrollX is
        /// left of it, from the previous item. Example with ItemWidth 300, Margin 20, ActiveItem 1:
        /// ScrollX 430 gives (430 - 280) / 300 = 0.5, and ScrollX 140 gives (140 - 0) / 280 = 0.5.
        /// </summary>
        public float ScrollFactor()
        {
            var offset = OffsetForItem(ActiveItem);
            var scrollX = this.ScrollX;
            if (scrollX >= offset)
            {
                if (ActiveItem < MaxItem)
                {
                    float nextItemOffset = OffsetForItem(ActiveItem + 1);
                    float diff = nextItemOffset - offset;

                    if (diff == 0)
                        return 0;

                    return (scrollX - offset) / diff;
                }
                return 0;
            }
            else if (scrollX < offset)
            {

                var i = ActiveItem - 1;

                offset = OffsetForItem(i);
                if (i < MaxItem)
                {
                    float nextItemOffset = OffsetForItem(i + 1);
                    float diff = nextItemOffset - offset;

                    if (diff == 0)
                        return 0;

                    return (scrollX - offset) / diff;

                }
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// Jumps without animation to item x's offset and writes the index field directly, so
        /// Snapped is not raised.
        /// </summary>
        public void ScrollTo(int x)
        {
            activeItem = x;

            this.scrollTo = OffsetForItem(x);
            _x = x;
            SmoothingRightNow = true;
            base.ScrollTo(this.scrollTo, 0);
        }

        /// <summary>
        /// Targets the offset of item x plus factor times the gap to item x + 1. Example: x 1,
        /// factor 0.25, ItemWidth 300, Margin 20 gives 280 + 300 * 0.25 = 355. A factor of exactly
        /// 0 animates through the base and sets SmoothingRightNow; any other factor jumps at once
        /// and clears it. Snapped is not raised.
        /// </summary>
        public void SmoothScrollTo(int x, float factor = 0f)
        {
            activeItem = x;
            this.scrollTo = OffsetForItem(x);
            var offsetNext = OffsetForItem(x + 1);
            this.scrollTo = (int)(this.scrollTo + (offsetNext - this.scrollTo) * factor);
            _x = x;
            _factor = factor;
            if (factor == 0f)
            {
                SmoothingRightNow = true;
                base.SmoothScrollTo(this.scrollTo, 0);
            }
            else
            {

                SmoothingRightNow = false;
                base.ScrollTo(this.scrollTo, 0);
                UpdateHighlightPosition(activeItem, factor);
            }
        }

        [Obsolete("Highlight removed", false)]
        public void UpdateHighlightPosition(int x, float factor, bool animate = false, bool smoothingRightNow = false)
        {
            return;
        }

        public void OnShowPress(MotionEvent e)
        {
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Down asks the parent not to intercept for the rest of the gesture, so an enclosing
        /// scroller cannot take the swipe. With scrolling disabled, Move returns false so this view
        /// never takes the gesture from its children; Up and Cancel raise Touched(false) here too.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            switch (ev.Action)
            {
                case MotionEventActions.Down:
                    Parent.RequestDisallowInterceptTouchEvent(true);

                    break;
                case MotionEventActions.Move:
                    if (!this.ScrollingEnabled)
                    {
                        return false;
                    }
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    InvokeTouched(false);
                    break;
            }

            return base.OnInterceptTouchEvent(ev);
        }
    }
}
