// Stand-in for Android.Widget's layouts, images, progress bars and scroll views: children, params, scroll and state are kept; layout is plain (frame, or stacked for LinearLayout).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class FrameLayout : ViewGroup
    {
        public new class LayoutParams : MarginLayoutParams
        {
            public new const int MatchParent = -1;
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public GravityFlags Gravity { get; set; }
        }

        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent); }
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) { return new LayoutParams(Context, attrs); }
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) { return new LayoutParams(p); }
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) { return p is LayoutParams; }
    }

    public class LinearLayout : ViewGroup
    {
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { var l = source as LayoutParams; if (l != null) Weight = l.Weight; }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { Weight = new LayoutAttributes(attrs).Float("layout_weight", 0); }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }

        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            var a = new LayoutAttributes(attrs);
            Orientation = a.String("orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
            WeightSum = a.Float("weightSum", -1);
        }

        public Orientation Orientation { get; set; }
        public float WeightSum { get; set; } = -1;
        /// <summary>
        /// Gravity passed here is ignored in this stub, so children stay packed at the start edge,
        /// unlike Android, where LinearLayout places its children by this gravity.
        /// </summary>
        public void SetGravity(GravityFlags gravity) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return Orientation == Orientation.Horizontal ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) { return new LayoutParams(Context, attrs); }
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) { return new LayoutParams(p); }
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) { return p is LayoutParams; }

        // Children one after another along the orientation; their weights are not shared out.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int along = 0, across = 0;
            var vertical = Orientation == Orientation.Vertical;
            foreach (var c in Children)
            {
                if (c.Visibility == ViewStates.Gone) continue;
                MeasureChildWithMargins(c, widthMeasureSpec, vertical ? 0 : along, heightMeasureSpec, vertical ? along : 0);
                var m = c.LayoutParameters as MarginLayoutParams;
                int mw = m == null ? 0 : m.LeftMargin + m.RightMargin, mh = m == null ? 0 : m.TopMargin + m.BottomMargin;
                along += vertical ? c.MeasuredHeight + mh : c.MeasuredWidth + mw;
                across = Math.Max(across, vertical ? c.MeasuredWidth + mw : c.MeasuredHeight + mh);
            }
            int w = vertical ? across : along, h = vertical ? along : across;
            SetMeasuredDimension(ResolveSize(w + PaddingLeft + PaddingRight, widthMeasureSpec), ResolveSize(h + PaddingTop + PaddingBottom, heightMeasureSpec));
            // The space left along the orientation is shared by weight, as layout_weight asks.
            var weighted = Children.Where(c => c.Visibility != ViewStates.Gone && c.LayoutParameters is LayoutParams && ((LayoutParams)c.LayoutParameters).Weight > 0).ToList();
            var total = weighted.Sum(c => ((LayoutParams)c.LayoutParameters).Weight);
            var free = (vertical ? MeasuredHeight - PaddingTop - PaddingBottom : MeasuredWidth - PaddingLeft - PaddingRight) - along;
            if (free <= 0 || total <= 0) return;
            foreach (var c in weighted)
            {
                var extra = (int)(free * ((LayoutParams)c.LayoutParameters).Weight / (WeightSum > 0 ? WeightSum : total));
                if (vertical) c.Measure(MeasureSpec.MakeMeasureSpec(c.MeasuredWidth, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(c.MeasuredHeight + extra, MeasureSpecMode.Exactly));
                else c.Measure(MeasureSpec.MakeMeasureSpec(c.MeasuredWidth + extra, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(c.MeasuredHeight, MeasureSpecMode.Exactly));
            }
        }

        /// <summary>
        /// Each child's layout_gravity is not read here: the stub puts every child at the start of
        /// the cross axis, unlike Android, where LinearLayout aligns each child by its own gravity.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            int pos = Orientation == Orientation.Vertical ? PaddingTop : PaddingLeft;
            foreach (var c in Children)
            {
                if (c.Visibility == ViewStates.Gone) continue;
                var m = c.LayoutParameters as MarginLayoutParams;
                int ml = m == null ? 0 : m.LeftMargin, mt = m == null ? 0 : m.TopMargin, mr = m == null ? 0 : m.RightMargin, mb = m == null ? 0 : m.BottomMargin;
                if (Orientation == Orientation.Vertical)
                {
                    c.Layout(PaddingLeft + ml, pos + mt, PaddingLeft + ml + c.MeasuredWidth, pos + mt + c.MeasuredHeight);
                    pos += mt + c.MeasuredHeight + mb;
                }
                else
                {
                    c.Layout(pos + ml, PaddingTop + mt, pos + ml + c.MeasuredWidth, PaddingTop + mt + c.MeasuredHeight);
                    pos += ml + c.MeasuredWidth + mr;
                }
            }
        }
    }

    public enum LayoutRules
    {
        Below = 3, AlignParentLeft = 9, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14,
        CenterVertical = 15, True = -1,
    }

    public class RelativeLayout : ViewGroup
    {
        public const int True = -1;

        /// <summary>
        /// The rules are stored and copied, but no layout in this stub reads them, unlike Android,
        /// where RelativeLayout places each child by its rules.
        /// </summary>
        public new class LayoutParams : MarginLayoutParams
        {
            readonly int[] rules = new int[22];
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { var l = source as LayoutParams; if (l != null) Array.Copy(l.rules, rules, rules.Length); }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                var a = new LayoutAttributes(attrs);
                foreach (LayoutRules rule in Enum.GetValues(typeof(LayoutRules)))
                {
                    if (rule == LayoutRules.True) continue;
                    var name = "layout_" + char.ToLowerInvariant(rule.ToString()[0]) + rule.ToString().Substring(1);
                    var v = a.Raw(name);
                    if (v == null) continue;
                    rules[(int)rule] = v == "true" ? True : v == "false" ? 0 : a.Reference(name);
                }
            }
            public void AddRule(LayoutRules verb) { rules[(int)verb] = True; }
        }

        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent); }
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) { return new LayoutParams(Context, attrs); }
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) { return new LayoutParams(p); }
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) { return p is LayoutParams; }
    }

    public class ImageView : View
    {
        /// <summary>
        /// Only three scale types exist in this stub, unlike Android, which also has Matrix,
        /// FitStart, FitEnd, CenterCrop and CenterInside.
        /// </summary>
        public sealed class ScaleType : Java.Lang.Object
        {
            ScaleType() { }
            public static readonly ScaleType FitXy = new ScaleType();
            public static readonly ScaleType FitCenter = new ScaleType();
            public static readonly ScaleType Center = new ScaleType();
        }

        Drawable drawable;

        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            var a = new LayoutAttributes(attrs);
            var src = a.Drawable("src");
            if (src != null) drawable = src;
        }

        public Drawable Drawable { get { return drawable; } }
        public Matrix ImageMatrix { get; set; }
        /// <summary>
        /// The scale type, max sizes and color filter are ignored in this stub, unlike Android,
        /// where they change how the image is scaled and tinted.
        /// </summary>
        public void SetScaleType(ScaleType st) { }
        public virtual void SetMaxWidth(int maxWidth) { }
        public virtual void SetMaxHeight(int maxHeight) { }
        public virtual void SetImageDrawable(Drawable d) { drawable = d; RequestLayout(); }
        public virtual void SetImageBitmap(Bitmap bm) { SetImageDrawable(bm == null ? null : new BitmapDrawable(Resources, bm)); }
        public virtual void SetImageResource(int resId) { SetImageDrawable(resId == 0 ? null : Resources.GetDrawable(resId)); }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
        public override string ToString() { return base.ToString() + (drawable == null ? "" : " [" + drawable + "]"); }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            var a = new LayoutAttributes(attrs);
            Max = a.Int("max", 100);
            progress = a.Int("progress", 0);
            var horizontal = (attrs.GetAttributeValue("", "style") ?? "").Contains("Horizontal");
            Indeterminate = a.Bool("indeterminate") ?? !horizontal;
            // The horizontal style's progress drawable: a background layer, then the secondary progress and the progress, clipped.
            if (horizontal)
            {
                var layers = new LayerDrawable(new Drawable[] { new ColorDrawable(), new ClipDrawable(new ColorDrawable(), 3, ClipDrawableOrientation.Horizontal), new ClipDrawable(new ColorDrawable(), 3, ClipDrawableOrientation.Horizontal) });
                layers.SetId(0, global::Android.Resource.Id.Background);
                layers.SetId(1, global::Android.Resource.Id.SecondaryProgress);
                layers.SetId(2, global::Android.Resource.Id.Progress);
                ProgressDrawable = layers;
            }
        }

        int progress;
        public virtual bool Indeterminate { get; set; } = true;
        /// <summary>
        /// Setting Max leaves the stored progress unclamped in this stub, unlike Android, where
        /// setMax pulls the progress down to the new max.
        /// </summary>
        public int Max { get; set; } = 100;
        /// <summary>
        /// The value is stored even while the bar is indeterminate, unlike Android, where progress
        /// is not applied in indeterminate mode.
        /// </summary>
        public virtual int Progress { get { return progress; } set { progress = Math.Max(0, Math.Min(Max, value)); } }
        public Drawable IndeterminateDrawable { get; set; }
        public Drawable ProgressDrawable { get; set; }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        /// <summary>
        /// Fling is empty in this stub, unlike Android, which starts a scroll at the given
        /// velocity.
        /// </summary>
        public virtual void Fling(int velocityY) { }
        /// <summary>
        /// Touches never scroll this stub: it does not intercept and swallows every touch, unlike
        /// Android, where ScrollView scrolls its content on a drag.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev) { return false; }
        public override bool OnTouchEvent(MotionEvent e) { return true; }

        // The content is measured at its own height (Unspecified), as a scroll view does.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            foreach (var c in Children)
                if (c.Visibility != ViewStates.Gone)
                    c.Measure(GetChildMeasureSpec(widthMeasureSpec, PaddingLeft + PaddingRight, c.LayoutParameters == null ? ViewGroup.LayoutParams.MatchParent : c.LayoutParameters.Width),
                        MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        /// <summary>
        /// The jump is immediate in this stub, unlike Android, which animates the scroll.
        /// </summary>
        public void SmoothScrollTo(int x, int y) { ScrollTo(x, y); }
        /// <summary>
        /// As in ScrollView, touches are swallowed and never scroll the content, unlike Android.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev) { return false; }
        public override bool OnTouchEvent(MotionEvent e) { return true; }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            foreach (var c in Children)
                if (c.Visibility != ViewStates.Gone)
                    c.Measure(MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified),
                        GetChildMeasureSpec(heightMeasureSpec, PaddingTop + PaddingBottom, c.LayoutParameters == null ? ViewGroup.LayoutParams.MatchParent : c.LayoutParameters.Height));
        }
    }

}
