// Stand-in for Android.Views.ViewGroup and its layout params: real children, parent links and attach state; a plain frame-like measure and layout.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public abstract class ViewGroup : View, IViewParent
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }
            public LayoutParams(Context c, IAttributeSet attrs)
            {
                var a = new LayoutAttributes(attrs);
                Width = a.LayoutSize("layout_width");
                Height = a.LayoutSize("layout_height");
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                // Margins are copied whenever the source is at run time a MarginLayoutParams,
                // unlike Android, whose LayoutParams-typed constructor copies only width and
                // height.
                var m = source as MarginLayoutParams;
                if (m != null) SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
            }
            public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                var a = new LayoutAttributes(attrs);
                // A per-side attribute here wins over layout_margin, unlike Android, where
                // layout_margin, when set, fills all four sides and the per-side values are not
                // read.
                var all = a.Dimension("layout_margin", 0);
                LeftMargin = a.Dimension("layout_marginLeft", a.Dimension("layout_marginStart", all));
                TopMargin = a.Dimension("layout_marginTop", all);
                RightMargin = a.Dimension("layout_marginRight", a.Dimension("layout_marginEnd", all));
                BottomMargin = a.Dimension("layout_marginBottom", all);
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }

        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }
        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount { get { return children.Count; } }
        public View GetChildAt(int index) { return index >= 0 && index < children.Count ? children[index] : null; }
        public int IndexOfChild(View child) { return children.IndexOf(child); }
        internal IList<View> Children { get { return children; } }
        public override bool HasFocus { get { return IsFocused || children.Any(c => c.HasFocus); } }
        /// <summary>
        /// Empty here, so the group's drawable state never takes in its children's states, unlike
        /// Android, which merges them once this is set.
        /// </summary>
        public void SetAddStatesFromChildren(bool addsStates) { }

        public virtual void AddView(View child) { AddView(child, -1); }
        public virtual void AddView(View child, int index) { AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams()); }
        public virtual void AddView(View child, LayoutParams @params) { AddView(child, -1, @params); }
        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            AddViewInner(child, index, @params);
            RequestLayout();
        }
        protected bool AddViewInLayout(View child, int index, LayoutParams @params) { AddViewInner(child, index, @params); return true; }
        protected bool AddViewInLayout(View child, int index, LayoutParams @params, bool preventRequestLayout) { return AddViewInLayout(child, index, @params); }

        void AddViewInner(View child, int index, LayoutParams @params)
        {
            if (child.parent != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            if (@params != null && !CheckLayoutParams(@params)) @params = GenerateLayoutParams(@params);
            child.LayoutParameters = @params;
            // An index past the end appends the child here, unlike Android, which throws
            // IndexOutOfBoundsException for an index greater than the child count.
            if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
            child.parent = this;
            if (window != null) child.DispatchAttached(window);
        }

        public virtual void RemoveView(View view)
        {
            var i = children.IndexOf(view);
            if (i >= 0) RemoveViewAt(i);
        }

        public virtual void RemoveViewAt(int index)
        {
            var child = children[index];
            children.RemoveAt(index);
            child.parent = null;
            child.DispatchDetached();
            RequestLayout();
        }
        public virtual void RemoveViews(int start, int count) { for (int i = 0; i < count; i++) RemoveViewAt(start); }
        public virtual void RemoveAllViews() { while (children.Count > 0) RemoveViewAt(children.Count - 1); }
        public void RemoveAllViewsInLayout() { RemoveAllViews(); }
        public virtual void BringChildToFront(View child)
        {
            if (children.Remove(child)) { children.Add(child); RequestLayout(); }
        }

        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            disallowIntercept_ = disallowIntercept;
            if (Parent != null) Parent.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }
        bool disallowIntercept_;

        protected virtual LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent); }
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) { return new LayoutParams(Context, attrs); }
        protected virtual LayoutParams GenerateLayoutParams(LayoutParams p) { return p; }
        protected virtual bool CheckLayoutParams(LayoutParams p) { return p != null; }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var c in children.ToArray())
            {
                var v = c.FindViewTraversal(id);
                if (v != null) return v;
            }
            return null;
        }

        internal override View FindViewWithTagTraversal(Java.Lang.Object tag)
        {
            var self = base.FindViewWithTagTraversal(tag);
            if (self != null) return self;
            foreach (var c in children.ToArray())
            {
                var v = c.FindViewWithTagTraversal(tag);
                if (v != null) return v;
            }
            return null;
        }

        // Touch goes to the last child whose box holds the point, unless this group intercepts it.
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // The disallow flag stays set until it is changed by a call, unlike Android, which
            // clears it at each down event.
            if (!disallowIntercept_ && OnInterceptTouchEvent(e)) return base.DispatchTouchEvent(e);
            // Each event is hit-tested anew here, unlike Android, which sends the rest of a
            // gesture to the child that took the down event, even outside its box.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                var c = children[i];
                if (c.Visibility != ViewStates.Visible) continue;
                float x = e.GetX() + ScrollX - c.Left, y = e.GetY() + ScrollY - c.Top;
                if (x < 0 || y < 0 || x >= c.Width || y >= c.Height) continue;
                if (c.DispatchTouchEvent(e.Offset(x, y))) return true;
            }
            return base.DispatchTouchEvent(e);
        }

        internal override void DispatchAttached(Window w)
        {
            base.DispatchAttached(w);
            foreach (var c in children.ToArray()) c.DispatchAttached(w);
        }

        internal override void DispatchDetached()
        {
            foreach (var c in children.ToArray()) c.DispatchDetached();
            base.DispatchDetached();
        }

        // Plain measuring: each child gets the space its params ask for (MatchParent: all of it), the group wraps its children.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Android's ViewGroup does not override onMeasure: View's default takes the full spec
            // size for AtMost and Exactly and measures no children.
            int maxW = 0, maxH = 0;
            foreach (var c in children)
            {
                if (c.Visibility == ViewStates.Gone) continue;
                MeasureChildWithMargins(c, widthMeasureSpec, 0, heightMeasureSpec, 0);
                var m = c.LayoutParameters as MarginLayoutParams;
                maxW = Math.Max(maxW, c.MeasuredWidth + (m == null ? 0 : m.LeftMargin + m.RightMargin));
                maxH = Math.Max(maxH, c.MeasuredHeight + (m == null ? 0 : m.TopMargin + m.BottomMargin));
            }
            SetMeasuredDimension(ResolveSize(maxW + PaddingLeft + PaddingRight, widthMeasureSpec), ResolveSize(maxH + PaddingTop + PaddingBottom, heightMeasureSpec));
        }

        protected virtual void MeasureChild(View child, int parentWidthMeasureSpec, int parentHeightMeasureSpec)
        {
            var p = child.LayoutParameters ?? GenerateDefaultLayoutParams();
            child.Measure(GetChildMeasureSpec(parentWidthMeasureSpec, PaddingLeft + PaddingRight, p.Width), GetChildMeasureSpec(parentHeightMeasureSpec, PaddingTop + PaddingBottom, p.Height));
        }

        protected virtual void MeasureChildWithMargins(View child, int parentWidthMeasureSpec, int widthUsed, int parentHeightMeasureSpec, int heightUsed)
        {
            var p = child.LayoutParameters ?? GenerateDefaultLayoutParams();
            var m = p as MarginLayoutParams;
            int mw = m == null ? 0 : m.LeftMargin + m.RightMargin, mh = m == null ? 0 : m.TopMargin + m.BottomMargin;
            child.Measure(GetChildMeasureSpec(parentWidthMeasureSpec, PaddingLeft + PaddingRight + mw + widthUsed, p.Width),
                GetChildMeasureSpec(parentHeightMeasureSpec, PaddingTop + PaddingBottom + mh + heightUsed, p.Height));
        }

        public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
        {
            var mode = MeasureSpec.GetMode(spec);
            var size = Math.Max(0, MeasureSpec.GetSize(spec) - padding);
            if (childDimension >= 0) return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
            if (childDimension == LayoutParams.MatchParent)
                return mode == MeasureSpecMode.Unspecified ? MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified) : MeasureSpec.MakeMeasureSpec(size, mode);
            return mode == MeasureSpecMode.Unspecified ? MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified) : MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.AtMost);
        }

        /// <summary>
        /// In Android this method is abstract, so each subclass must place its children itself;
        /// here every child sits at the top-left corner inside padding and margins.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            foreach (var c in children)
            {
                if (c.Visibility == ViewStates.Gone) continue;
                var m = c.LayoutParameters as MarginLayoutParams;
                int x = PaddingLeft + (m == null ? 0 : m.LeftMargin), y = PaddingTop + (m == null ? 0 : m.TopMargin);
                c.Layout(x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
            }
        }
    }
}
