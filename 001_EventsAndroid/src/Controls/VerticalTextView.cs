using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Events.Android.Controls
{
    /// <summary>
    /// TextView whose text runs from bottom to top: it is measured upright with width and height
    /// swapped and drawn turned a quarter counter-clockwise.
    /// </summary>
    public class VerticalTextView : TextView
    {
        public VerticalTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public VerticalTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(heightMeasureSpec, widthMeasureSpec);
            SetMeasuredDimension(MeasuredHeight, MeasuredWidth);
        }

        protected override void OnDraw(Canvas canvas)
        {
            canvas.Save();
            canvas.Translate(0, Height);
            canvas.Rotate(-90);
            base.OnDraw(canvas);
            canvas.Restore();
        }
    }
}
