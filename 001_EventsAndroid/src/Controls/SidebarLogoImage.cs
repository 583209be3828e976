/*
 * Image view that derives its own height from the loaded bitmap: the bitmap is scaled to fill the
 * measured width, the scale is reduced when the result would exceed a maximum height read from a
 * dimension resource, and the image matrix centers the result horizontally. Only SetImageBitmap
 * records the bitmap size that OnMeasure relies on. With no recorded size, or an unspecified or
 * zero width, measuring passes the incoming specs to the base view unchanged.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Events.Android.Misc.Graphics;
using Size = System.Drawing.Size;

namespace Events.Android.Controls
{
    [Register("events.android.controls.SidebarLogoImage")]
    internal sealed class SidebarLogoImage : MvxImageView
    {
        // ReSharper disable once InconsistentNaming
        private int _maxHeightPx;
        // ReSharper disable once InconsistentNaming
        private Size _bitmapSize = Size.Empty;

        public SidebarLogoImage(Context context) : base(context)
        {
            Initialize(context);
        }

        public SidebarLogoImage(Context context, IAttributeSet attr) : base(context, attr)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            _maxHeightPx = context.Resources.GetDimensionPixelSize(Resource.Dimension.sidebar_logo_image_height);
        }

        public override void SetImageBitmap(Bitmap bitmap)
        {
            _bitmapSize = bitmap != null ? new Size(bitmap.Width, bitmap.Height) : Size.Empty;

            base.SetImageBitmap(bitmap);
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var heightSpec = new MeasureSpecStruct(heightMeasureSpec);
            var widthSpec = new MeasureSpecStruct(widthMeasureSpec);

            // Example: width 300, bitmap 600x400 and max height 150 give sy 0.5, then 0.375 after
            // clamping, a height of 150, tX (300 - 225) / 2 = 37.5 and tY 0.
            if (!_bitmapSize.IsEmpty && (widthSpec.Mode != MeasureSpecMode.Unspecified) && widthSpec.Size > 0)
            {
                var viewWidth = widthSpec.Size;
                var viewHeight = heightSpec.Mode != MeasureSpecMode.Unspecified ? heightSpec.Size : 0;

                var bitmapHeight = _bitmapSize.Height;
                var bitmapWidth = _bitmapSize.Width;

                // Account for scale, clamping by max height
                float sx = (float) viewWidth/bitmapWidth, sy = sx;

                if (bitmapHeight*sy > _maxHeightPx)
                {
                    sy = _maxHeightPx/(float) bitmapHeight;
                }

                // Any height from the incoming spec is replaced here, so the view is always as
                // tall as the scaled bitmap, enforced by the Exactly spec below.
                viewHeight = (int) (bitmapHeight*sy);

                // Account for vertical position clipping
                var tY = (viewHeight - bitmapHeight*sy)/2;
                var tX = (viewWidth - bitmapWidth*sy)/2;

                using (var matrix = new global::Android.Graphics.Matrix())
                {
                    // One scale on both axes keeps the aspect ratio; when the height cap applies,
                    // the image is narrower than the view and tX centers it.
                    matrix.SetScale(sy, sy);
                    matrix.PostTranslate(tX, tY);

                    ImageMatrix = matrix;
                }

                heightSpec = new MeasureSpecStruct(MeasureSpecMode.Exactly, viewHeight);
            }

            base.OnMeasure(widthSpec, heightSpec);
        }
    }
}
