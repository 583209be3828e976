// Stand-in for Android.Views' window side: Window (a decor frame with the content frame, focus, flags), WindowManager, Display, input events, menus, gesture detectors and the view property animator.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Widget;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        LayoutInScreen = 256, ShowWallpaper = 1048576, HardwareAccelerated = 16777216, DrawsSystemBarBackgrounds = -2147483648,
    }

    [Flags]
    public enum SoftInput { AdjustPan = 32 }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, Top = 48, Bottom = 80, Left = 3, Right = 5, CenterVertical = 16, CenterHorizontal = 1, Center = 17, Fill = 119,
        Start = 8388611,
    }


    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        public GravityFlags Gravity { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public float HorizontalMargin { get; set; }
        public float VerticalMargin { get; set; }
        public float Alpha { get; set; } = 1;
        public WindowManagerFlags Flags { get; set; }

        /// <summary>
        /// Always returns 1 here, unlike Android, which returns a bit mask of the fields that
        /// changed.
        /// </summary>
        public int CopyFrom(WindowManagerLayoutParams o)
        {
            Width = o.Width; Height = o.Height; Gravity = o.Gravity; X = o.X; Y = o.Y; HorizontalMargin = o.HorizontalMargin;
            VerticalMargin = o.VerticalMargin; Alpha = o.Alpha; Flags = o.Flags;
            return 1;
        }
    }


    public class Window : Java.Lang.Object
    {
        internal readonly ViewTreeObserver Observer = new ViewTreeObserver();
        internal readonly IBinder Token = new Binder();
        internal View focused;
        readonly FrameLayout decor;
        readonly FrameLayout content;
        WindowManagerLayoutParams attributes = new WindowManagerLayoutParams();

        public Window(Context context)
        {
            Context = context;
            decor = new FrameLayout(context);
            content = new FrameLayout(context) { Id = Android.Resource.Id.Content };
            decor.AddView(content, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            decor.DispatchAttached(this);
        }

        public Context Context { get; private set; }
        public View DecorView { get { return decor; } }
        internal FrameLayout ContentFrame { get { return content; } }
        public View CurrentFocus { get { return focused; } }
        /// <summary>
        /// The setter keeps the given object itself, so later changes to it show here, unlike
        /// Android, which copies its fields into the window's own params.
        /// </summary>
        public WindowManagerLayoutParams Attributes { get { return attributes; } set { attributes = value; } }

        /// <summary>
        /// Empty here, so the color is dropped; Android colors the status bar.
        /// </summary>
        public void SetStatusBarColor(Color color) { }
        public void AddFlags(WindowManagerFlags flags) { attributes.Flags |= flags; }
        public void ClearFlags(WindowManagerFlags flags) { attributes.Flags &= ~flags; }
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { attributes.Flags = (attributes.Flags & ~mask) | (flags & mask); }
        /// <summary>
        /// Empty here, so the drawable is dropped; Android sets it as the window background.
        /// </summary>
        public void SetBackgroundDrawable(Drawable drawable) { }
        public View FindViewById(int id) { return decor.FindViewById(id); }
        public void SetContentView(View view)
        {
            content.RemoveAllViews();
            // The view's own params are kept here, unlike Android, where setContentView(View)
            // always adds the view with MatchParent in both directions.
            content.AddView(view, view.LayoutParameters ?? new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        internal void SetFocus(View view)
        {
            if (focused == view) return;
            var old = focused;
            focused = view;
            if (old != null) old.DispatchFocusChanged(false);
            if (view != null) view.DispatchFocusChanged(true);
        }

        // One layout pass of the whole window at the stand-in screen's size, then the global layout listeners.
        internal void PerformLayout()
        {
            var m = Context == null ? new Android.Util.DisplayMetrics() : Context.Resources.DisplayMetrics;
            decor.Measure(View.MeasureSpec.MakeMeasureSpec(m.WidthPixels, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(m.HeightPixels, MeasureSpecMode.Exactly));
            decor.Layout(0, 0, decor.MeasuredWidth, decor.MeasuredHeight);
            Observer.DispatchOnGlobalLayout();
        }
    }

    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        internal static readonly WindowManager Instance = new WindowManager();
        readonly Display display = new Display();
        public Display DefaultDisplay { get { return display; } }
    }

    public class Display : Java.Lang.Object
    {
        Android.Util.DisplayMetrics Metrics { get { return Android.Content.Res.Resources.Instance.DisplayMetrics; } }
        public void GetSize(Point outSize) { outSize.X = Metrics.WidthPixels; outSize.Y = Metrics.HeightPixels; }
    }

    [Flags]
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Mask = 255 }

    public sealed class MotionEvent : Java.Lang.Object
    {
        float x, y;

        MotionEvent() { }

        public MotionEventActions Action { get; set; }
        public MotionEventActions ActionMasked { get { return Action & MotionEventActions.Mask; } }
        public float RawX { get; private set; }
        public float RawY { get; private set; }
        public float GetX() { return x; }
        public float GetY() { return y; }
        public void OffsetLocation(float deltaX, float deltaY) { x += deltaX; y += deltaY; }

        internal MotionEvent Offset(float localX, float localY)
        {
            return new MotionEvent { Action = Action, RawX = RawX, RawY = RawY, x = localX, y = localY };
        }

        /// <summary>
        /// downTime, eventTime and metaState are dropped here; Android keeps them on the event.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, [GeneratedEnum] MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent { Action = action, x = x, y = y, RawX = x, RawY = y };
        }

        public static MotionEvent Obtain(MotionEvent other) { return other.Offset(other.x, other.y); }
        public static MotionEvent ObtainNoHistory(MotionEvent other) { return Obtain(other); }
    }

    public enum Keycode
    {
        Back = 4,
    }

    public class KeyEvent : Java.Lang.Object { }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        bool IsVisible { get; }
        IMenuItem SetVisible(bool visible);
    }

    public interface IMenu : IJavaObject
    {
        IMenuItem FindItem(int id);
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();
        public IMenuItem FindItem(int id) { return Items.FirstOrDefault(i => i.ItemId == id); }
        public IMenuItem Add(string title) { return Add(0, 0, 0, title); }
        /// <summary>
        /// Items stay in the order they were added and the order argument is ignored, unlike
        /// Android, which sorts a menu's items by order.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem { ItemId = itemId, Title = title };
            Items.Add(item);
            return item;
        }
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public int ItemId { get; set; }
        public string Title { get; set; }
        public Java.Lang.ICharSequence TitleFormatted { get { return new Java.Lang.String(Title ?? ""); } }
        public bool IsVisible { get; set; } = true;
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public override string ToString() { return Title; }
    }

    // Reads Resources/menu/<name>.xml: each <item> with its id, title and visibility.
    public class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context) { }

        public void Inflate(int menuRes, IMenu menu)
        {
            var file = AppResources.FileOf(menuRes, "menu");
            if (file == null) throw new Android.Content.Res.Resources.NotFoundException("Menu resource #0x" + menuRes.ToString("x"));
            XNamespace android = Android.Util.Namespaces.Android;
            int order = 0;
            // Items of a nested submenu or group land flat in the top menu with group 0, unlike
            // Android, which builds a submenu for an item holding a menu and keeps each group's
            // id.
            foreach (var e in XDocument.Load(file).Descendants("item"))
            {
                var title = (string)e.Attribute(android + "title");
                var item = menu.Add(0, AppResources.IdOfReference((string)e.Attribute(android + "id")), order++, AppResources.Resolve(title));
                if ((string)e.Attribute(android + "visible") == "false") item.SetVisible(false);
            }
        }
    }

    public class GestureDetector : Java.Lang.Object
    {
        public interface IOnGestureListener : IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public SimpleOnGestureListener() { }
            protected SimpleOnGestureListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public virtual bool OnDown(MotionEvent e) { return false; }
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) { return false; }
            public virtual void OnLongPress(MotionEvent e) { }
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) { return false; }
            public virtual void OnShowPress(MotionEvent e) { }
            public virtual bool OnSingleTapUp(MotionEvent e) { return false; }
        }

        /// <summary>
        /// The listener is dropped and never called here; Android's detector calls it as touch
        /// events are fed in.
        /// </summary>
        public GestureDetector(IOnGestureListener listener) { }
    }

    public class ScaleGestureDetector : Java.Lang.Object
    {
        public interface IOnScaleGestureListener : IJavaObject
        {
        }

        public class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
        {
            public SimpleOnScaleGestureListener() { }
            protected SimpleOnScaleGestureListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        }
    }

    // Animations end at once: the target values are set and the end action runs from the main looper.
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        readonly List<Action<View>> changes = new List<Action<View>>();
        Action endAction, startAction;
        Android.Animation.Animator.IAnimatorListener listener;
        bool queued;

        internal ViewPropertyAnimator(View view) { this.view = view; }

        ViewPropertyAnimator Change(Action<View> change)
        {
            changes.Add(change);
            if (!queued) { queued = true; AndroidHost.Enqueue(view, this, Run, 0); }
            return this;
        }

        void Run()
        {
            queued = false;
            var cs = changes.ToArray();
            changes.Clear();
            var start = startAction; var end = endAction; var l = listener;
            startAction = endAction = null;
            if (start != null) start();
            // The listener gets null as the animator here, unlike Android, which passes the
            // animator that ran.
            if (l != null) l.OnAnimationStart(null);
            foreach (var c in cs) c(view);
            if (l != null) l.OnAnimationEnd(null);
            if (end != null) end();
        }

        public ViewPropertyAnimator Alpha(float value) { return Change(v => v.Alpha = value); }
        public ViewPropertyAnimator AlphaBy(float value) { return Change(v => v.Alpha += value); }
        public ViewPropertyAnimator SetDuration(long duration) { return this; }
        public ViewPropertyAnimator SetListener(Android.Animation.Animator.IAnimatorListener l) { listener = l; return this; }
        public void Start() { }
    }
}
