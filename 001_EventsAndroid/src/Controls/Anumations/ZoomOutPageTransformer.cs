using Android.Support.V4.View;
using Android.Views;

using Math = Java.Lang.Math;

namespace Events.Android.Controls.Anumations
{
    public sealed class ZoomOutPageTransformer : Java.Lang.Object, ViewPager.IPageTransformer
    {
        public ZoomOutPageTransformer()
        {
            // This constructor is intentionally left blank
        }

        private const float MinScale = 0.95f;
        private const float MinAlpha = 0.85f;
        /// <summary>
        /// Positions below -1 and above 1 are off screen and hidden. Within that range, pages
        /// shrink no lower than 0.95 and fade no lower than 0.85 alpha.
        /// </summary>
        public void TransformPage(View view, float position)
        {
            var width = view.Width;
            var height = view.Height;

            if (position < -1)
            {
                view.Alpha = 0;
            }
            else if (position <= 1)
            {
                // Modify the default slide transition to shrink the page as well
                var scaleFactor = Math.Max(MinScale, 1 - Math.Abs(position));
                // At position 0.5 the scale is 0.95, so a 1000-pixel height gives a margin of 1000
                // × 0.05 / 2 = 25.
                var vertMargin = height * (1 - scaleFactor) / 2;
                var horzMargin = width * (1 - scaleFactor) / 2;
                if (position < 0)
                {
                    // Moves the shrunken page back toward the centre so the gap between pages
                    // stays small.
                    view.TranslationX = horzMargin - vertMargin / 2;
                }
                else
                {
                    view.TranslationX = -horzMargin + vertMargin / 2;
                }

                // Scale the page down (between MIN_SCALE and 1)
                view.ScaleX = scaleFactor;
                view.ScaleY = scaleFactor;

                // Fade the page relative to its size.
                view.Alpha = MinAlpha +
                        (scaleFactor - MinScale) /
                        (1 - MinScale) * (1 - MinAlpha);
            }
            else
            { // (1,+Infinity]
                // This page is way off-screen to the right.
                view.Alpha = 0;
            }
        }
    }
}
