// Stand-in for the Android Support v4 widgets (ViewPager with PagerAdapter, DrawerLayout, SwipeRefreshLayout) and v4's view helpers: pages and drawers keep their real state; nothing slides or draws.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.View
{
    using View = Android.Views.View;

    /// <summary>
    /// Mimics ViewPager, which keeps the adapter's current page and its neighbours within
    /// OffscreenPageLimit instantiated, lays them out a pager's width apart and turns the page
    /// after a long enough sideways drag, and DrawerLayout, which records which drawers are open
    /// and reports each opening and closing through the host's main-thread queue.
    /// </summary>
    public abstract class PagerAdapter : Java.Lang.Object
    {
        protected PagerAdapter() { }

        public abstract int Count { get; }
        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) { return InstantiateItem((View)container, position); }
        public virtual Java.Lang.Object InstantiateItem(View container, int position) { throw new Java.Lang.UnsupportedOperationException("Required method instantiateItem was not overridden"); }
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) { DestroyItem((View)container, position, @object); }
        public virtual void DestroyItem(View container, int position, Java.Lang.Object @object) { throw new Java.Lang.UnsupportedOperationException("Required method destroyItem was not overridden"); }
        public virtual void StartUpdate(ViewGroup container) { StartUpdate((View)container); }
        public virtual void StartUpdate(View container) { }
        public virtual void FinishUpdate(ViewGroup container) { FinishUpdate((View)container); }
        public virtual void FinishUpdate(View container) { }
    }

    // Keeps its current page (and OffscreenPageLimit pages either side) instantiated through its adapter.
    public class ViewPager : ViewGroup
    {
        public interface IPageTransformer : IJavaObject { void TransformPage(View page, float position); }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; private set; }
        }

        readonly Dictionary<int, Java.Lang.Object> items = new Dictionary<int, Java.Lang.Object>();
        PagerAdapter adapter;
        IPageTransformer transformer;
        int current;
        // As on Android, the pages come with the pager's first layout, for the item current then.
        bool laidOut;

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;
        public int OffscreenPageLimit { get; set; } = 1;
        /// <summary>
        /// reverseDrawingOrder is ignored here, while the library uses it to set the order in which
        /// its pages are drawn.
        /// </summary>
        public void SetPageTransformer(bool reverseDrawingOrder, IPageTransformer transformer) { this.transformer = transformer; }

        public PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                if (adapter != null)
                {
                    adapter.StartUpdate(this);
                    foreach (var kv in items.ToList()) adapter.DestroyItem(this, kv.Key, kv.Value);
                    adapter.FinishUpdate(this);
                    items.Clear();
                    RemoveAllViews();
                }
                adapter = value;
                current = 0;
                if (adapter != null)
                {
                    if (laidOut) Populate(); else RequestLayout();
                }
            }
        }

        public int CurrentItem { get { return current; } set { SetCurrentItem(value, true); } }

        /// <summary>
        /// smoothScroll is ignored here and the page changes at once, while the library animates
        /// the scroll when it is true.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0) return;
            item = Math.Max(0, Math.Min(adapter.Count - 1, item));
            var changed = item != current;
            current = item;
            if (laidOut) Populate(); else RequestLayout();
            if (!changed) return;
            if (PageSelected != null) PageSelected(this, new PageSelectedEventArgs(item));
        }

        void Populate()
        {
            var count = adapter.Count;
            adapter.StartUpdate(this);
            foreach (var kv in items.ToList())
                if (Math.Abs(kv.Key - current) > OffscreenPageLimit)
                {
                    adapter.DestroyItem(this, kv.Key, kv.Value);
                    items.Remove(kv.Key);
                }
            for (int i = Math.Max(0, current - OffscreenPageLimit); i <= Math.Min(count - 1, current + OffscreenPageLimit); i++)
                if (!items.ContainsKey(i)) items[i] = adapter.InstantiateItem(this, i);
            adapter.FinishUpdate(this);
            if (transformer != null)
                for (int i = 0; i < ChildCount; i++) transformer.TransformPage(GetChildAt(i), PositionOf(GetChildAt(i)) - current);
            RequestLayout();
        }

        int PositionOf(View child)
        {
            foreach (var kv in items) if (adapter.IsViewFromObject(child, kv.Value)) return kv.Key;
            return -1;
        }

        // The pages stand side by side, a pager's width apart, scrolled so that the current one fills the pager.
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            if (!laidOut && adapter != null) { laidOut = true; Populate(); }
            for (int i = 0; i < ChildCount; i++)
            {
                var c = GetChildAt(i);
                var x = PaddingLeft + (PositionOf(c) - current) * (r - l);
                c.Layout(x, PaddingTop, x + c.MeasuredWidth, PaddingTop + c.MeasuredHeight);
            }
        }

        // A finger's sideways drag past the touch slop is the pager's (its pages get no tap); let go past half the pager's
        // width, it turns to the neighbouring page through SetCurrentItem: the adapter's update, then PageSelected.
        const int TouchSlop = 24;
        float motionX;
        bool dragging;

        public override bool OnInterceptTouchEvent(MotionEvent ev) { var was = dragging; Track(ev); return was || dragging; }
        public override bool OnTouchEvent(MotionEvent e) { Track(e); return true; }

        void Track(MotionEvent e)
        {
            var x = e.GetX();
            if (e.ActionMasked == MotionEventActions.Down) { motionX = x; dragging = false; }
            else if (e.ActionMasked == MotionEventActions.Move) dragging |= Math.Abs(x - motionX) > TouchSlop;
            else if (dragging)
            {
                dragging = false;
                if (Math.Abs(x - motionX) > Width / 2) SetCurrentItem(current + (x < motionX ? 1 : -1), true);
            }
        }

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            base.AddView(child, index, @params ?? new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }
        /// <summary>
        /// This gives plain ViewGroup.LayoutParams that fill the pager both ways, while the library
        /// gives its own ViewPager.LayoutParams here.
        /// </summary>
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() { return new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent); }
    }

}

namespace Android.Support.V4.Widget
{
    using View = Android.Views.View;

    // Drawer children (layout_gravity start/left/end/right) are open or closed; the first other child is the content.
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;

        public class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(View drawerView) { DrawerView = drawerView; }
            public View DrawerView { get; private set; }
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
            public DrawerOpenedEventArgs(View drawerView) { DrawerView = drawerView; }
            public View DrawerView { get; private set; }
        }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
        }

        readonly HashSet<View> open = new HashSet<View>();

        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;
        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;
        public void SetDrawerShadow(int resId, int gravity) { }
        /// <summary>
        /// Only LockModeLockedClosed does anything here, while the library also takes
        /// LOCK_MODE_LOCKED_OPEN (2), which opens the drawers, and both locks there stop the user
        /// from dragging the drawers.
        /// </summary>
        public void SetDrawerLockMode(int mode) { if (mode == LockModeLockedClosed) CloseDrawers(); }

        public bool IsDrawerOpen(View drawer) { return open.Contains(drawer); }

        // Opening and closing take effect at once; the listeners hear of it from the main looper, when the slide would end.
        public void OpenDrawer(View drawerView)
        {
            // Any view is accepted here, and by IsDrawerOpen too, while the library throws
            // IllegalArgumentException for a view that is not a drawer.
            if (!open.Add(drawerView)) return;
            AndroidHost.Post(() =>
            {
                if (DrawerOpened != null) DrawerOpened(this, new DrawerOpenedEventArgs(drawerView));
            });
        }

        public void CloseDrawer(View drawerView)
        {
            if (!open.Remove(drawerView)) return;
            AndroidHost.Post(() =>
            {
                if (DrawerClosed != null) DrawerClosed(this, new DrawerClosedEventArgs(drawerView));
            });
        }

        public void CloseDrawers() { foreach (var d in open.ToList()) CloseDrawer(d); }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent); }
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) { return new LayoutParams(Context, attrs); }
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) { return new LayoutParams(p); }
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) { return p is LayoutParams; }
    }
}
