using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Events.Android.Controls
{
    /// <summary>
    ///     Observable Scrollview that dispatches callback for to start/stop flinging.
    /// </summary>
    internal sealed class ObservableScrollViewWithFling : ObservableScrollView
    {
        /// <summary>
        /// Interval in milliseconds between polls of the scroll position while a fling runs.
        /// </summary>
        private const int DelayMillis = 50;

        // ReSharper disable once InconsistentNaming
        private int _previousPosition;

        public ObservableScrollViewWithFling(Context context) : base(context)
        {
        }

        public ObservableScrollViewWithFling(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ObservableScrollViewWithFling(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// Gets fired when a fling motion is started.
        /// </summary>
        public event EventHandler FlingStarted;

        /// <summary>
        /// Gets fired when a fling motion ended.
        /// </summary>
        public event EventHandler FlingStopped;

        /// <summary>
        /// Polls ScrollY until two checks DelayMillis apart see the same position, then raises
        /// FlingStopped once.
        /// </summary>
        private void CheckScroll()
        {
            var y = ScrollY;

            if (_previousPosition - y == 0)
            {
                FlingStopped?.Invoke(this, EventArgs.Empty);

                RemoveCallbacks(CheckScroll);
            }
            else
            {
                _previousPosition = y;

                PostDelayed(CheckScroll, DelayMillis);
            }
        }

        public override void Fling(int velocityY)
        {
            base.Fling(velocityY);

            // Polling runs only when FlingStarted has a subscriber, so FlingStopped alone is never
            // raised.
            if (FlingStarted != null)
            {
                FlingStarted(this, EventArgs.Empty);

                Post(CheckScroll);
            }
        }
    }
}
