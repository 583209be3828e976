/*
 * FrameLayout that claims every touch event in the interception pass, so its children never
 * receive touches; the events go to the layout's own OnTouchEvent instead.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Events.Android.Controls
{
    [Register("events.android.controls.UntouchableLayout")]
    internal sealed class UntouchableLayout : FrameLayout
    {
        public UntouchableLayout(Context context) : base(context)
        {
        }

        public UntouchableLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public UntouchableLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return true;
        }
    }
}
