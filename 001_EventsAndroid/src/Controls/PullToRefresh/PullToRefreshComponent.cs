using Android.Views;
using Android.Widget;

namespace Events.Android.Controls.PullToRefresh
{
    /// <summary>
    /// Turns a downward pull on a list scrolled to its top into a refresh: released at least
    /// ReleaseDistance pixels below where it started, the pull starts the listener's refresh, and
    /// further pulls are ignored until RefreshFinished.
    /// </summary>
    public sealed class PullToRefreshComponent
    {
        public const int ReleaseDistance = 150;

        private readonly ListView _listView;
        private readonly IRefreshListener _refreshListener;
        private IScrollingState _state = new ScrollingState();
        private float _startY;

        public PullToRefreshComponent(ListView listView, IRefreshListener refreshListener)
        {
            _listView = listView;
            _refreshListener = refreshListener;
        }

        /// <summary>
        /// True when the pull consumed the event, so the list must not scroll with it.
        /// </summary>
        public bool OnTouchEvent(MotionEvent motionEvent)
        {
            switch (motionEvent.ActionMasked)
            {
                case MotionEventActions.Down:
                    _startY = motionEvent.GetY();
                    return false;
                case MotionEventActions.Move:
                    return _state.HandleMovement(motionEvent, this);
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    return _state.TouchStopped(motionEvent, this);
            }
            return false;
        }

        public void RefreshFinished()
        {
            _state = new ScrollingState();
        }

        private bool IsAtTop
        {
            get
            {
                return _listView.ChildCount == 0
                    || (_listView.FirstVisiblePosition == 0 && _listView.GetChildAt(0).Top >= _listView.PaddingTop);
            }
        }

        private float PullDistance(MotionEvent motionEvent)
        {
            return motionEvent.GetY() - _startY;
        }

        /// <summary>
        /// The list scrolls as usual until it is at its top and the finger moves down; the pull is
        /// measured from where the list reached its top.
        /// </summary>
        private sealed class ScrollingState : IScrollingState
        {
            public bool TouchStopped(MotionEvent motionEvent, PullToRefreshComponent component)
            {
                return false;
            }

            public bool HandleMovement(MotionEvent motionEvent, PullToRefreshComponent component)
            {
                if (!component.IsAtTop)
                {
                    component._startY = motionEvent.GetY();
                    return false;
                }
                if (component.PullDistance(motionEvent) <= 0)
                {
                    return false;
                }
                component._state = new PullingState();
                return true;
            }
        }

        /// <summary>
        /// Moving back above the start hands the touch to the list again.
        /// </summary>
        private sealed class PullingState : IScrollingState
        {
            public bool TouchStopped(MotionEvent motionEvent, PullToRefreshComponent component)
            {
                if (component.PullDistance(motionEvent) < ReleaseDistance)
                {
                    component._state = new ScrollingState();
                }
                else
                {
                    component._state = new RefreshingState();
                    component._refreshListener.DoRefresh();
                }
                return true;
            }

            public bool HandleMovement(MotionEvent motionEvent, PullToRefreshComponent component)
            {
                if (component.PullDistance(motionEvent) > 0)
                {
                    return true;
                }
                component._state = new ScrollingState();
                return false;
            }
        }

        private sealed class RefreshingState : IScrollingState
        {
            public bool TouchStopped(MotionEvent motionEvent, PullToRefreshComponent component)
            {
                return false;
            }

            public bool HandleMovement(MotionEvent motionEvent, PullToRefreshComponent component)
            {
                return false;
            }
        }
    }
}
