/*
 * A view pager whose swiping can be switched off. While PaggingEnabled is false it neither handles
 * nor intercepts touch events, so the pages cannot be dragged. Paging starts enabled.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace Events.Android.Controls
{
    public class SegmentedViewPager : ViewPager
    {
        private bool _isPagingEnabled = true;

        public SegmentedViewPager(Context context) : base(context)
        {

        }

        public SegmentedViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }

        protected SegmentedViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        public bool PaggingEnabled
        {
            get { return _isPagingEnabled; }
            set { _isPagingEnabled = value; }
        } 

        public override bool OnTouchEvent(MotionEvent e)
        {
            // The && short-circuits, so the base handler does not run at all while paging is off.
            return PaggingEnabled && base.OnTouchEvent(e);
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return PaggingEnabled && base.OnInterceptTouchEvent(ev);
        }
    }
}
