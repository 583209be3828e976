using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Events.Android.Controls
{
    /// <summary>
    /// ListView that reports its scroll position, the direction of the last scroll and touch
    /// down/up to its callbacks, as ObservableScrollView does for a ScrollView.
    /// </summary>
    internal class ObservableListView : ListView
    {
        /// <summary>
        /// Row heights by position, as last laid out; rows above the first visible one count with
        /// these heights.
        /// </summary>
        private readonly Dictionary<int, int> _childHeights = new Dictionary<int, int>();
        private IObservableScrollViewCallbacks _callbacks;
        private int _prevScrollY;
        private ScrollState _scrollState;
        private bool _firstScroll;
        private bool _dragging;

        public ObservableListView(Context context) : base(context)
        {
        }

        public ObservableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ObservableListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public void SetScrollViewCallbacks(IObservableScrollViewCallbacks listener)
        {
            _callbacks = listener;
        }

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);

            if (_callbacks == null || ChildCount == 0)
            {
                return;
            }

            var scrollY = CurrentScrollY();
            // firstScroll is true only for the first change after a down event.
            _callbacks.OnScrollChanged(scrollY, _firstScroll, _dragging);
            _firstScroll = false;

            // Equal positions keep the direction of the previous change.
            if (_prevScrollY < scrollY)
            {
                _scrollState = ScrollState.Up;
            }
            else if (scrollY < _prevScrollY)
            {
                _scrollState = ScrollState.Down;
            }
            _prevScrollY = scrollY;
        }

        /// <summary>
        /// The heights of the rows above the first visible one, less the first visible row's top:
        /// with rows of 100 px, the third row at the top and its top at -30, that gives 230. A row
        /// not yet seen counts as high as the first visible one.
        /// </summary>
        private int CurrentScrollY()
        {
            var firstPosition = FirstVisiblePosition;
            for (int i = 0; i < ChildCount; i++)
            {
                _childHeights[firstPosition + i] = GetChildAt(i).Height;
            }

            var firstChild = GetChildAt(0);
            var above = 0;
            for (int i = 0; i < firstPosition; i++)
            {
                int height;
                above += _childHeights.TryGetValue(i, out height) ? height : firstChild.Height;
            }
            return above - firstChild.Top;
        }

        /// <summary>
        /// The down event passes through here even when a row takes the touch.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (_callbacks != null && ev.ActionMasked == MotionEventActions.Down)
            {
                _firstScroll = _dragging = true;
                _callbacks.OnDownMotionEvent();
            }
            return base.OnInterceptTouchEvent(ev);
        }

        public override bool OnTouchEvent(MotionEvent ev)
        {
            if (_callbacks != null)
            {
                switch (ev.ActionMasked)
                {
                    case MotionEventActions.Up:
                    case MotionEventActions.Cancel:
                        _dragging = false;
                        _callbacks.OnUpOrCancelMotionEvent(_scrollState);
                        break;
                }
            }
            return base.OnTouchEvent(ev);
        }
    }
}
