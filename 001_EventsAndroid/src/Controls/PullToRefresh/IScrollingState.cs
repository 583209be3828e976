/*
 * Touch-handling state contract: each method takes the motion event and a PullToRefreshComponent,
 * and returns a boolean.
 */
using Android.Views;

using Events.Android;

namespace Events.Android.Controls.PullToRefresh
{
    public interface IScrollingState
    {
        bool TouchStopped(MotionEvent motionEvent, PullToRefreshComponent pullToRefreshComponent);
        bool HandleMovement(MotionEvent motionEvent, PullToRefreshComponent pullToRefreshComponent);
    }
}
