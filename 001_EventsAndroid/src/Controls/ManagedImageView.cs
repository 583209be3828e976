/*
 * An ImageView that keeps ManagedBitmapDrawable display counts in step with what it shows. A
 * drawable swapped out is marked not displayed, and a drawable set through SetImageDrawable is
 * marked displayed, including drawables inside LayerDrawable layers. These counts decide when a
 * drawable may free its bitmap.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Events.Android.Controls {
    using System;

    [Obsolete("LegacyCode")]
    public class ManagedImageView : ImageView {
        public ManagedImageView(Context context) : base(context) {}
        public ManagedImageView(Context context, IAttributeSet attrs) : base(context, attrs) {}
        protected ManagedImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void SetImageDrawable(Drawable drawable) {
            // Setting the same drawable again returns early, so its display count is not raised
            // twice.
            if (drawable == Drawable) {
                return;
            }

            var old = Drawable;
            base.SetImageDrawable(drawable);

            UpdateDrawableDisplayedState(old, false);
            UpdateDrawableDisplayedState(drawable, true);
        }

        public override void SetImageResource(int resId) {
            var old = Drawable;
            // Only the outgoing drawable is released; the drawable loaded from resId is not
            // counted.
            base.SetImageResource(resId);
            UpdateDrawableDisplayedState(old, false);
        }

        /// <summary>
        /// Drawables of other types are ignored.
        /// </summary>
        void UpdateDrawableDisplayedState(Drawable drawable, bool isDisplayed) {
            //recurse down the tree for layer drawables
            if (drawable is ManagedBitmapDrawable) {
                (drawable as ManagedBitmapDrawable).SetIsDisplayed(isDisplayed);
            } else if (drawable is LayerDrawable) {
                var layerDrawable = (LayerDrawable)drawable;
                for (int i = 0; i < layerDrawable.NumberOfLayers; i++) {
                    UpdateDrawableDisplayedState(layerDrawable.GetDrawable(i), isDisplayed);
                }
            }
        }
    }
}
