/*
 * IScrollable sets a callback listener, scrolls to or reports a vertical offset, and accepts a
 * touch-interception ViewGroup; the callbacks receive scroll offsets with first-scroll and
 * dragging flags, down events, and up/cancel events with a ScrollState.
 */
using Android.Views;

namespace Events.Android.Controls
{
    internal interface IScrollable
    {
        void SetScrollViewCallbacks(IObservableScrollViewCallbacks listener);
        void ScrollVerticallyTo(int y);
        int GetCurrentScrollY();
        void SetTouchInterceptionViewGroup(ViewGroup viewGroup);
    }

    internal enum ScrollState
    {
        Stop, Up, Down
    }

    internal interface IObservableScrollViewCallbacks
    {
        void OnScrollChanged(int scrollY, bool firstScroll, bool dragging);
        void OnDownMotionEvent();
        void OnUpOrCancelMotionEvent(ScrollState scrollState);
    }
}
