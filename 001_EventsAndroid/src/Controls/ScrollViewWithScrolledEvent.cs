using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Events.Android.Controls
{
    /// <summary>
    /// ScrollView that raises Scrolled on every scroll change, FlingEvent when a fling starts,
    /// Touched when a finger goes down or up, and ScrollStopped once the position has rested for
    /// StopCheckDelayMs with no finger down. With EnableScrolling off, touches don't scroll it.
    /// </summary>
    public class ScrollViewWithScrolledEvent : ScrollView
    {
        private const int StopCheckDelayMs = 100;

        private bool _touched;
        private int _scrollChanges;

        public ScrollViewWithScrolledEvent(Context context) : base(context)
        {
        }

        public ScrollViewWithScrolledEvent(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ScrollViewWithScrolledEvent(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public bool EnableScrolling { get; set; } = true;

        public event EventHandler<ScrollChangedEventArgs> Scrolled;
        public event EventHandler ScrollStopped;
        public event EventHandler<FlingEventArgs> FlingEvent;
        public event EventHandler<TouchEventArgs> Touched;

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);

            var handler = Scrolled;
            if (handler != null)
            {
                handler(this, new ScrollChangedEventArgs(l, t, oldl, oldt));
            }
            CheckStoppedLater();
        }

        public override void Fling(int velocityY)
        {
            base.Fling(velocityY);

            var handler = FlingEvent;
            if (handler != null)
            {
                handler(this, new FlingEventArgs());
            }
        }

        /// <summary>
        /// The down event passes through here even when a child takes the touch.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            TrackTouch(ev);
            return EnableScrolling && base.OnInterceptTouchEvent(ev);
        }

        public override bool OnTouchEvent(MotionEvent ev)
        {
            TrackTouch(ev);
            return EnableScrolling && base.OnTouchEvent(ev);
        }

        private void TrackTouch(MotionEvent ev)
        {
            switch (ev.ActionMasked)
            {
                case MotionEventActions.Down:
                    SetTouched(true);
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    SetTouched(false);
                    // A lift without further scrolling is a stop as well.
                    CheckStoppedLater();
                    break;
            }
        }

        private void SetTouched(bool touched)
        {
            _touched = touched;

            var handler = Touched;
            if (handler != null)
            {
                handler(this, new TouchEventArgs(touched));
            }
        }

        /// <summary>
        /// Each change starts a check; only the check of the last change can raise ScrollStopped.
        /// </summary>
        private void CheckStoppedLater()
        {
            var change = ++_scrollChanges;
            PostDelayed(() =>
            {
                var handler = ScrollStopped;
                if (change == _scrollChanges && !_touched && handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }, StopCheckDelayMs);
        }

        public sealed class FlingEventArgs : EventArgs
        {
        }

        public sealed class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool isTouched)
            {
                IsTouched = isTouched;
            }

            public bool IsTouched { get; private set; }
        }
    }
}
