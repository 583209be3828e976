/*
 * Scroll view that reports scrolling and touch phases to one registered callbacks object: each
 * down event, each scroll offset with first-scroll and dragging flags, and the last direction when
 * the finger lifts or the gesture is cancelled. When a move would pull the content past its top,
 * the view offers the gesture to its parent or to a chosen interception ViewGroup, and if that
 * group intercepts, replays the gesture to it as a fresh down event. The current and previous
 * offsets survive state saves through the nested SavedState parcel. Until SetScrollViewCallbacks
 * is called it behaves like a plain ScrollView.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Events.Android.Utils;
using Java.Interop;

namespace Events.Android.Controls
{
    internal class ObservableScrollView : ScrollView, IScrollable
    {
        // ReSharper disable once InconsistentNaming
        private int mPrevScrollY;
        // ReSharper disable once InconsistentNaming
        private int mScrollY;
        // ReSharper disable once InconsistentNaming
        private IObservableScrollViewCallbacks mCallbacks;
        // ReSharper disable once InconsistentNaming
        private ScrollState mScrollState;
        // ReSharper disable once InconsistentNaming
        private bool mFirstScroll;
        // ReSharper disable once InconsistentNaming
        private bool mDragging;
        // ReSharper disable once InconsistentNaming
        private bool mIntercepted;
        // ReSharper disable once InconsistentNaming
        private MotionEvent mPrevMoveEvent;
        // ReSharper disable once InconsistentNaming
        private ViewGroup mTouchInterceptionViewGroup;

        public ObservableScrollView(Context context) : base(context)
        {
        }

        public ObservableScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ObservableScrollView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected override void OnRestoreInstanceState(IParcelable state)
        {
            // The cast expects the object built by OnSaveInstanceState below; the wrapped base
            // ScrollView state is handed on after the two offsets are restored.
            var savedState = (SavedState) state;

            mPrevScrollY = savedState.prevScrollY;
            mScrollY = savedState.scrollY;

            base.OnRestoreInstanceState(savedState.SuperState);
        }

        protected override IParcelable OnSaveInstanceState()
        {
            var superState = base.OnSaveInstanceState();
            var savedState = new SavedState(superState)
            {
                prevScrollY = mPrevScrollY,
                scrollY = mScrollY
            };

            return savedState;
        }

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);

            // Without callbacks nothing is tracked: mScrollY, the direction and the first-scroll
            // flag keep their last values, so GetCurrentScrollY does not follow the scroll.
            if (mCallbacks == null)
            {
                return;
            }

            mScrollY = t;
            mCallbacks.OnScrollChanged(t, mFirstScroll, mDragging);

            // mFirstScroll is set on each down event and cleared after the first report, so only
            // one report per gesture carries true; mDragging stays true until up or cancel.
            if (mFirstScroll)
            {
                mFirstScroll = false;
            }

            // Example: an offset going from 100 to 140 sets Up and from 140 to 100 sets Down; an
            // unchanged offset keeps the earlier direction.
            if (mPrevScrollY < t)
            {
                mScrollState = ScrollState.Up;
            }
            else if (t < mPrevScrollY)
            {
                mScrollState = ScrollState.Down;
            }

            mPrevScrollY = t;
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // The interception pass sees every down event, even one a child goes on to handle, so
            // a new gesture is detected here and the flags are armed before any scroll report.
            if (mCallbacks != null && MotionEventActions.Down == ev.ActionMasked)
            {
                mFirstScroll = mDragging = true;

                mCallbacks.OnDownMotionEvent();
            }

            return base.OnInterceptTouchEvent(ev);
        }

        public override bool OnTouchEvent(MotionEvent ev)
        {
            if (mCallbacks != null)
            {
                switch (ev.ActionMasked)
                {
                    case MotionEventActions.Up:
                    case MotionEventActions.Cancel:

                        // Ending a gesture clears the interception flag and the stored move event,
                        // and reports the direction last computed in OnScrollChanged.
                        mIntercepted = false;
                        mDragging = false;
                        mPrevMoveEvent = null;
                        mCallbacks.OnUpOrCancelMotionEvent(mScrollState);

                        break;
                    case MotionEventActions.Move:

                        // On the first move of a gesture the event is compared with itself, so
                        // diffY is 0.
                        if (mPrevMoveEvent == null)
                        {
                            mPrevMoveEvent = ev;
                        }

                        var diffY = ev.GetY() - mPrevMoveEvent.GetY();

                        // A history-free copy is kept because the framework may recycle ev after
                        // dispatch; the next move measures its distance from this position.
                        mPrevMoveEvent = MotionEvent.ObtainNoHistory(ev);

                        // Example: at tracked offset 0 a finger moving down 12 px gives 0 - 12 <=
                        // 0, so the content is at its top and the gesture is offered to a parent;
                        // at offset 50 the same move gives 38 and scrolls normally.
                        if (GetCurrentScrollY() - diffY <= 0)
                        {
                            // Can't scroll anymore.

                            if (mIntercepted)
                            {
                                // Already dispatched ACTION_DOWN event to parents, so stop here.
                                return false;
                            }

                            // Apps can set the interception target other than the direct parent.
                            ViewGroup parent;

                            if (mTouchInterceptionViewGroup == null)
                            {
                                parent = (ViewGroup) Parent;
                            }
                            else
                            {
                                parent = mTouchInterceptionViewGroup;
                            }

                            // Calculate the position difference to the intercepting parent.
                            float offsetX = 0;
                            float offsetY = 0;

                            // Sums each view's position minus its scroll from this view up to the
                            // target, moving the copied event into the target's coordinates.
                            // Example: this view at top 80 inside a container at top 20, neither
                            // scrolled, gives offsetY 100.
                            for (View view = this; view != null && view != parent; view = (View) view.Parent)
                            {
                                offsetX += view.Left - view.ScrollX;
                                offsetY += view.Top - view.ScrollY;
                            }

                            // Dispatch down event.
                            var down = MotionEvent.ObtainNoHistory(ev);

                            down.OffsetLocation(offsetX, offsetY);

                            // If the target declines to intercept, this view handles the move as
                            // ordinary scrolling.
                            if (parent.OnInterceptTouchEvent(down))
                            {
                                mIntercepted = true;

                                // If the parent wants to intercept ACTION_MOVE events,
                                // we pass ACTION_DOWN event to the parent
                                // as if these touch events just have began now.
                                down.Action = MotionEventActions.Down;

                                // Return this onTouchEvent() first and set ACTION_DOWN event for parent
                                // to the queue, to keep events sequence.
                                Post(() => parent.DispatchTouchEvent(down));

                                // Posting queues the synthetic down until after this event
                                // returns, so the target sees it before later moves; returning
                                // false leaves this move unconsumed by the scroll view.
                                return false;
                            }

                            return base.OnTouchEvent(ev);
                        }

                        break;
                }
            }

            // Down events, up and cancel, and moves that can still scroll all reach the base
            // ScrollView handling.
            return base.OnTouchEvent(ev);
        }

        public void SetScrollViewCallbacks(IObservableScrollViewCallbacks listener)
        {
            mCallbacks = listener;
        }

        public void SetTouchInterceptionViewGroup(ViewGroup viewGroup)
        {
            mTouchInterceptionViewGroup = viewGroup;
        }

        #region IScrollable Members

        public void ScrollVerticallyTo(int y)
        {
            // Only the vertical offset is set; horizontal scroll is pinned to 0.
            ScrollTo(0, y);
        }

        public int GetCurrentScrollY()
        {
            // Returns the offset recorded by OnScrollChanged or restored from saved state, not the
            // live ScrollY.
            return mScrollY;
        }

        public Int32 SetCurrentScrollY()
        {
            return mScrollY;
        }

        #endregion

        private class SavedState : BaseSavedState
        {
            public int prevScrollY;
            public int scrollY;

            public SavedState(IParcelable superState) : base(superState)
            {
            }

            /// <summary>
            /// Reads the two offsets after the base state and in the order WriteToParcel writes
            /// them; changing one order without the other would swap the values.
            /// </summary>
            private SavedState(Parcel @in) : base(@in)
            {
                prevScrollY = @in.ReadInt();
                scrollY = @in.ReadInt();
            }

            public override void WriteToParcel(Parcel @out, ParcelableWriteFlags flags)
            {
                base.WriteToParcel(@out, flags);

                @out.WriteInt(prevScrollY);
                @out.WriteInt(scrollY);
            }

            private static readonly GenericParcelableCreator<SavedState> _creator = 
                new GenericParcelableCreator<SavedState>(p => new SavedState(p));

            /// <summary>
            /// Android looks up the static CREATOR field to rebuild this parcelable; the creator
            /// passes each parcel to the private Parcel constructor.
            /// </summary>
            [ExportField("CREATOR")]
            public static GenericParcelableCreator<SavedState> GetCreator()
            {
                return _creator;
            }
        }
    }
}
