/*
 * A view animation that scrolls a view's content from one offset to another along X or Y. On each
 * frame, ApplyTransformation blends the stored start and end offsets by the interpolated time and
 * passes the result to ScrollTo.
 */
using Android.Views;
using Android.Views.Animations;

namespace Events.Android.Animations
{
    public class SlideAnimation : Animation
    {
        private View View { get; set; }

        private bool Expanded { get; set; }

        private int EndOffset { get; set; }

        public int StartOffset { get; set; }

        private AxisType Axis { get; set; }

        public SlideAnimation(View view, float endOffset, int startOffset, AxisType axis = AxisType.X)
        {
            StartOffset = -startOffset;
            View = view;
            EndOffset = (int) endOffset;
            Axis = axis;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            // This is a linear blend from StartOffset (already negated) at time 0 to EndOffset at
            // time 1. For example, startOffset 100 and endOffset 0 give -100, -50 and 0 at times
            // 0, 0.5 and 1, which the X branch turns into scroll X values of 100, 50 and 0.
            var translation = (int)((1 - interpolatedTime) * StartOffset + EndOffset * interpolatedTime);
            if (Axis == AxisType.X)
            {
                View.ScrollTo(-translation, 0);
            }
            else
            {
                // The Y axis uses the magnitude, so a negative and a positive translation of the
                // same size scroll to the same Y.
                View.ScrollTo(0, System.Math.Abs(translation));
            }
        }

        public enum AxisType
        {
            X,
            Y
        }
    }
}
