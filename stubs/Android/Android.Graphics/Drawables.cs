// Stand-in for Android.Graphics.Drawables: drawables keep what they are made of (colour, bitmap, layers); none draws.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        protected Drawable() { }
        protected Drawable(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        internal string ResourceName { get; set; }
        public virtual int IntrinsicWidth { get { return -1; } }
        public virtual int IntrinsicHeight { get { return -1; } }
        public virtual int MinimumWidth { get { return Math.Max(0, IntrinsicWidth); } }
        public virtual int MinimumHeight { get { return Math.Max(0, IntrinsicHeight); } }
        /// <summary>
        /// Bounds are dropped here, unlike Android, where SetBounds stores them as the drawable's
        /// Bounds for later drawing.
        /// </summary>
        public void SetBounds(int left, int top, int right, int bottom) { }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }

        // A drawable resource: a colour value, or a file under Resources/drawable (a bitmap is measured).
        internal static Drawable FromResource(int id, string name)
        {
            var file = Android.App.AppResources.FindFile("drawable", name);
            Drawable d;
            if (file != null && !file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                d = new BitmapDrawable(BitmapFactory.DecodeFile(file));
            else
                d = new GradientDrawable();
            d.ResourceName = name;
            return d;
        }

        public override string ToString() { return GetType().Name + (ResourceName == null ? "" : "(@drawable/" + ResourceName + ")"); }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable() { }
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; ResourceName = bitmap == null ? null : bitmap.ResourceName; }
        public BitmapDrawable(Resources res, Bitmap bitmap) : this(bitmap) { }
        public BitmapDrawable(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Bitmap Bitmap { get; private set; }
        public override int IntrinsicWidth { get { return Bitmap == null ? -1 : Bitmap.Width; } }
        public override int IntrinsicHeight { get { return Bitmap == null ? -1 : Bitmap.Height; } }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable() { }
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; set; }
        public override string ToString() { return "ColorDrawable(" + Color + ")"; }
    }

    public enum ShapeType { Rectangle = 0 }

    public class GradientDrawable : Drawable
    {
        public enum Orientation { TopBottom, LeftRight }

        public GradientDrawable() { }
        public GradientDrawable(Orientation orientation, int[] colors) { }

        public void SetColor(int argb) { }
        public void SetCornerRadius(float radius) { }
        public void SetShape(ShapeType shape) { }
    }

    public class LayerDrawable : Drawable
    {
        readonly Drawable[] layers;
        readonly int[] ids;

        /// <summary>
        /// Layer ids start at 0 here, but Android gives each layer View.NO_ID (-1). So
        /// FindDrawableByLayerId(0) returns the first unlabelled layer in this stub and null on
        /// Android.
        /// </summary>
        public LayerDrawable(Drawable[] layers) { this.layers = layers.ToArray(); ids = new int[layers.Length]; }

        public int NumberOfLayers { get { return layers.Length; } }
        public Drawable GetDrawable(int index) { return layers[index]; }
        public void SetId(int index, int id) { ids[index] = id; }
        public Drawable FindDrawableByLayerId(int id)
        {
            for (int i = 0; i < layers.Length; i++) if (ids[i] == id) return layers[i];
            return null;
        }
        public void SetLayerInset(int index, int l, int t, int r, int b) { }
    }

    public class StateListDrawable : Drawable
    {
        public void AddState(int[] stateSet, Drawable drawable) { }
    }

    public class ClipDrawable : Drawable
    {
        public ClipDrawable(Drawable drawable, int gravity, ClipDrawableOrientation orientation) { Drawable = drawable; }
        public Drawable Drawable { get; private set; }
    }

    [Flags]
    public enum ClipDrawableOrientation { Horizontal = 1 }

    public class RippleDrawable : LayerDrawable
    {
        /// <summary>
        /// The mask is dropped here. Android adds a non-null mask as a second layer, so with both
        /// arguments NumberOfLayers is 1 here and 2 on Android.
        /// </summary>
        public RippleDrawable(ColorStateList color, Drawable content, Drawable mask) : base(content == null ? new Drawable[0] : new[] { content }) { }
    }

}
