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
        AllowLockWhileScreenOn = 1, DimBehind = 2, NotFocusable = 8, NotTouchable = 16, NotTouchModal = 32, KeepScreenOn = 128,
        LayoutInScreen = 256, LayoutNoLimits = 512, Fullscreen = 1024, ForceNotFullscreen = 2048, Secure = 8192, ShowWallpaper = 1048576,
        TurnScreenOn = 2097152, HardwareAccelerated = 16777216, TranslucentStatus = 67108864, TranslucentNavigation = 134217728,
        DrawsSystemBarBackgrounds = -2147483648,
    }

    [Flags]
    public enum SoftInput { StateUnspecified = 0, StateUnchanged = 1, StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, StateAlwaysVisible = 5, AdjustUnspecified = 0, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48 }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, AxisSpecified = 1, AxisPullBefore = 2, AxisPullAfter = 4, AxisXShift = 0, AxisYShift = 4,
        Top = 48, Bottom = 80, Left = 3, Right = 5, CenterVertical = 16, FillVertical = 112, CenterHorizontal = 1, FillHorizontal = 7,
        Center = 17, Fill = 119, ClipVertical = 128, ClipHorizontal = 8, RelativeLayoutDirection = 8388608, Start = 8388611, End = 8388613,
    }


    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        public WindowManagerLayoutParams(int w, int h) : base(w, h) { }
        public GravityFlags Gravity { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public float HorizontalMargin { get; set; }
        public float VerticalMargin { get; set; }
        public float DimAmount { get; set; }
        public float Alpha { get; set; } = 1;
        public WindowManagerFlags Flags { get; set; }
        public SoftInput SoftInputMode { get; set; }
        public int WindowAnimations { get; set; }

        public int CopyFrom(WindowManagerLayoutParams o)
        {
            Width = o.Width; Height = o.Height; Gravity = o.Gravity; X = o.X; Y = o.Y; HorizontalMargin = o.HorizontalMargin;
            VerticalMargin = o.VerticalMargin; DimAmount = o.DimAmount; Alpha = o.Alpha; Flags = o.Flags; SoftInputMode = o.SoftInputMode;
            WindowAnimations = o.WindowAnimations;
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
        public WindowManagerLayoutParams Attributes { get { return attributes; } set { attributes = value; } }
        public Color StatusBarColor { get; set; }
        public Color NavigationBarColor { get; set; }
        public Drawable BackgroundDrawable { get; private set; }

        public void SetStatusBarColor(Color color) { StatusBarColor = color; }
        public void SetNavigationBarColor(Color color) { NavigationBarColor = color; }
        public void AddFlags(WindowManagerFlags flags) { attributes.Flags |= flags; }
        public void ClearFlags(WindowManagerFlags flags) { attributes.Flags &= ~flags; }
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { attributes.Flags = (attributes.Flags & ~mask) | (flags & mask); }
        public void SetSoftInputMode(SoftInput mode) { attributes.SoftInputMode = mode; }
        public void SetBackgroundDrawable(Drawable drawable) { BackgroundDrawable = drawable; }
        public void SetBackgroundDrawableResource(int resId) { BackgroundDrawable = Context.Resources.GetDrawable(resId); }
        public void SetLayout(int width, int height) { attributes.Width = width; attributes.Height = height; }
        public void SetGravity(GravityFlags gravity) { attributes.Gravity = gravity; }
        public void SetWindowAnimations(int resId) { attributes.WindowAnimations = resId; }
        public View FindViewById(int id) { return decor.FindViewById(id); }
        public void SetContentView(View view)
        {
            content.RemoveAllViews();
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

    public interface IWindowManager : IViewManager
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        internal static readonly WindowManager Instance = new WindowManager();
        readonly Display display = new Display();
        public Display DefaultDisplay { get { return display; } }
        public void AddView(View view, ViewGroup.LayoutParams @params) { }
        public void RemoveView(View view) { }
        public void UpdateViewLayout(View view, ViewGroup.LayoutParams @params) { }
    }

    public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

    public class Display : Java.Lang.Object
    {
        Android.Util.DisplayMetrics M { get { return Android.Content.Res.Resources.Instance.DisplayMetrics; } }
        public int Width { get { return M.WidthPixels; } }
        public int Height { get { return M.HeightPixels; } }
        public SurfaceOrientation Rotation { get { return SurfaceOrientation.Rotation0; } }
        public int DisplayId { get { return 0; } }
        public void GetSize(Point outSize) { outSize.X = M.WidthPixels; outSize.Y = M.HeightPixels; }
        public void GetRealSize(Point outSize) { GetSize(outSize); }
        public void GetMetrics(Android.Util.DisplayMetrics outMetrics)
        {
            outMetrics.Density = M.Density; outMetrics.ScaledDensity = M.ScaledDensity; outMetrics.DensityDpi = M.DensityDpi;
            outMetrics.WidthPixels = M.WidthPixels; outMetrics.HeightPixels = M.HeightPixels; outMetrics.Xdpi = M.Xdpi; outMetrics.Ydpi = M.Ydpi;
        }
        public void GetRectSize(Rect outSize) { outSize.Set(0, 0, M.WidthPixels, M.HeightPixels); }
    }

    [Flags]
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6, HoverMove = 7, Scroll = 8, Mask = 255, PointerIndexMask = 65280 }

    public sealed class MotionEvent : Java.Lang.Object
    {
        float x, y;

        MotionEvent() { }

        public MotionEventActions Action { get; set; }
        public MotionEventActions ActionMasked { get { return Action & MotionEventActions.Mask; } }
        public int ActionIndex { get { return 0; } }
        public long DownTime { get; private set; }
        public long EventTime { get; private set; }
        public float RawX { get; private set; }
        public float RawY { get; private set; }
        public float GetX() { return x; }
        public float GetY() { return y; }
        public float GetX(int pointerIndex) { return x; }
        public float GetY(int pointerIndex) { return y; }
        public int PointerCount { get { return 1; } }
        public int GetPointerId(int pointerIndex) { return 0; }
        public int FindPointerIndex(int pointerId) { return 0; }
        public int HistorySize { get { return 0; } }
        public void SetLocation(float x, float y) { this.x = x; this.y = y; }
        public void OffsetLocation(float deltaX, float deltaY) { x += deltaX; y += deltaY; }
        public void Recycle() { }
        public void SetAction(MotionEventActions action) { Action = action; }

        internal MotionEvent Offset(float localX, float localY)
        {
            return new MotionEvent { Action = Action, DownTime = DownTime, EventTime = EventTime, RawX = RawX, RawY = RawY, x = localX, y = localY };
        }

        public static MotionEvent Obtain(long downTime, long eventTime, [GeneratedEnum] MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, x = x, y = y, RawX = x, RawY = y };
        }

        public static MotionEvent Obtain(MotionEvent other) { return other.Offset(other.x, other.y); }
        public static MotionEvent ObtainNoHistory(MotionEvent other) { return Obtain(other); }
    }

    public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }

    public enum Keycode
    {
        Unknown = 0, Home = 3, Back = 4, Call = 5, Num0 = 7, Num1 = 8, Num9 = 16, DpadUp = 19, DpadDown = 20, DpadLeft = 21, DpadRight = 22,
        DpadCenter = 23, VolumeUp = 24, VolumeDown = 25, A = 29, Z = 54, Tab = 61, Space = 62, Enter = 66, Del = 67, Menu = 82, Search = 84,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; private set; }
        public Keycode KeyCode { get; private set; }
        public int RepeatCount { get { return 0; } }
        public bool IsCanceled { get { return false; } }
        public long EventTime { get { return SystemClock.UptimeMillis(); } }
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        bool IsChecked { get; }
        View ActionView { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetTitle(int titleRes);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetChecked(bool isChecked);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetIcon(Drawable icon);
        IMenuItem SetActionView(View view);
        IMenuItem SetShowAsAction(ShowAsAction actionEnum);
    }

    public interface IMenu : IJavaObject
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        void RemoveItem(int id);
        void Clear();
        bool HasVisibleItems { get; }
    }


    [Flags]
    public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }

    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();
        public int Size() { return Items.Count; }
        public IMenuItem GetItem(int index) { return Items[index]; }
        public IMenuItem FindItem(int id) { return Items.FirstOrDefault(i => i.ItemId == id); }
        public IMenuItem Add(string title) { return Add(0, 0, 0, title); }
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem { ItemId = itemId, GroupId = groupId, Order = order, Title = title };
            Items.Add(item);
            return item;
        }
        public void RemoveItem(int id) { Items.RemoveAll(i => i.ItemId == id); }
        public void Clear() { Items.Clear(); }
        public bool HasVisibleItems { get { return Items.Any(i => i.IsVisible); } }
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public int ItemId { get; set; }
        public int GroupId { get; set; }
        public int Order { get; set; }
        public string Title { get; set; }
        public Java.Lang.ICharSequence TitleFormatted { get { return new Java.Lang.String(Title ?? ""); } }
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public bool IsChecked { get; set; }
        public View ActionView { get; set; }
        public IMenuItem SetTitle(string title) { Title = title; return this; }
        public IMenuItem SetTitle(int titleRes) { Title = Android.Content.Res.Resources.Instance.GetString(titleRes); return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetChecked(bool isChecked) { IsChecked = isChecked; return this; }
        public IMenuItem SetIcon(int iconRes) { return this; }
        public IMenuItem SetIcon(Drawable icon) { return this; }
        public IMenuItem SetActionView(View view) { ActionView = view; return this; }
        public IMenuItem SetShowAsAction(ShowAsAction actionEnum) { return this; }
        public override string ToString() { return Title; }
    }

    // Reads Resources/menu/<name>.xml: each <item> with its id, title, visibility and action view class.
    public class MenuInflater : Java.Lang.Object
    {
        readonly Context context;
        public MenuInflater(Context context) { this.context = context; }

        public void Inflate(int menuRes, IMenu menu)
        {
            var file = AppResources.FileOf(menuRes, "menu");
            if (file == null) throw new Android.Content.Res.Resources.NotFoundException("Menu resource #0x" + menuRes.ToString("x"));
            XNamespace android = Android.Util.Namespaces.Android;
            int order = 0;
            foreach (var e in XDocument.Load(file).Descendants("item"))
            {
                var title = (string)e.Attribute(android + "title");
                var item = menu.Add(0, AppResources.IdOfReference((string)e.Attribute(android + "id")), order++, AppResources.Resolve(title));
                if ((string)e.Attribute(android + "visible") == "false") item.SetVisible(false);
                var actionClass = (string)e.Attributes().FirstOrDefault(a => a.Name.LocalName == "actionViewClass");
                if (actionClass != null)
                {
                    var view = LayoutInflater.CreateViewFromTag(actionClass, context, null);
                    if (view != null) item.SetActionView(view);
                }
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

        public interface IOnDoubleTapListener : IJavaObject
        {
            bool OnDoubleTap(MotionEvent e);
            bool OnDoubleTapEvent(MotionEvent e);
            bool OnSingleTapConfirmed(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
        {
            public SimpleOnGestureListener() { }
            protected SimpleOnGestureListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public virtual bool OnDown(MotionEvent e) { return false; }
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) { return false; }
            public virtual void OnLongPress(MotionEvent e) { }
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) { return false; }
            public virtual void OnShowPress(MotionEvent e) { }
            public virtual bool OnSingleTapUp(MotionEvent e) { return false; }
            public virtual bool OnDoubleTap(MotionEvent e) { return false; }
            public virtual bool OnDoubleTapEvent(MotionEvent e) { return false; }
            public virtual bool OnSingleTapConfirmed(MotionEvent e) { return false; }
        }

        readonly IOnGestureListener listener;
        MotionEvent down;

        public GestureDetector(IOnGestureListener listener) { this.listener = listener; }
        public GestureDetector(Context context, IOnGestureListener listener) { this.listener = listener; }
        public GestureDetector(Context context, IOnGestureListener listener, Handler handler) { this.listener = listener; }

        public bool IsLongpressEnabled { get; set; } = true;

        // A down then an up at the same place is a single tap; moving in between is a scroll.
        public virtual bool OnTouchEvent(MotionEvent ev)
        {
            switch (ev.ActionMasked)
            {
                case MotionEventActions.Down:
                    down = ev;
                    return listener.OnDown(ev);
                case MotionEventActions.Move:
                    return down != null && listener.OnScroll(down, ev, down.GetX() - ev.GetX(), down.GetY() - ev.GetY());
                case MotionEventActions.Up:
                    var tap = down != null && Math.Abs(down.GetX() - ev.GetX()) < 10 && Math.Abs(down.GetY() - ev.GetY()) < 10;
                    down = null;
                    if (!tap) return false;
                    var r = listener.OnSingleTapUp(ev);
                    var dt = listener as IOnDoubleTapListener;
                    if (dt != null) r |= dt.OnSingleTapConfirmed(ev);
                    return r;
            }
            return false;
        }
    }

    public class ScaleGestureDetector : Java.Lang.Object
    {
        public interface IOnScaleGestureListener : IJavaObject
        {
            bool OnScale(ScaleGestureDetector detector);
            bool OnScaleBegin(ScaleGestureDetector detector);
            void OnScaleEnd(ScaleGestureDetector detector);
        }

        public class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
        {
            public SimpleOnScaleGestureListener() { }
            protected SimpleOnScaleGestureListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public virtual bool OnScale(ScaleGestureDetector detector) { return false; }
            public virtual bool OnScaleBegin(ScaleGestureDetector detector) { return true; }
            public virtual void OnScaleEnd(ScaleGestureDetector detector) { }
        }

        public ScaleGestureDetector(Context context, IOnScaleGestureListener listener) { }
        public float ScaleFactor { get { return 1; } }
        public float FocusX { get { return 0; } }
        public float FocusY { get { return 0; } }
        public bool IsInProgress { get { return false; } }
        public virtual bool OnTouchEvent(MotionEvent e) { return false; }
    }

    public sealed class ViewConfiguration : Java.Lang.Object
    {
        public static ViewConfiguration Get(Context context) { return new ViewConfiguration(); }
        public int ScaledTouchSlop { get { return 24; } }
        public int ScaledPagingTouchSlop { get { return 48; } }
        public int ScaledMinimumFlingVelocity { get { return 150; } }
        public int ScaledMaximumFlingVelocity { get { return 24000; } }
        public int ScaledDoubleTapSlop { get { return 300; } }
        public bool HasPermanentMenuKey { get { return false; } }
        public static int TapTimeout { get { return 100; } }
        public static int LongPressTimeout { get { return 500; } }
        public static int DoubleTapTimeout { get { return 300; } }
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
            if (l != null) l.OnAnimationStart(null);
            foreach (var c in cs) c(view);
            if (l != null) l.OnAnimationEnd(null);
            if (end != null) end();
        }

        public ViewPropertyAnimator Alpha(float value) { return Change(v => v.Alpha = value); }
        public ViewPropertyAnimator AlphaBy(float value) { return Change(v => v.Alpha += value); }
        public ViewPropertyAnimator TranslationX(float value) { return Change(v => v.TranslationX = value); }
        public ViewPropertyAnimator TranslationY(float value) { return Change(v => v.TranslationY = value); }
        public ViewPropertyAnimator TranslationXBy(float value) { return Change(v => v.TranslationX += value); }
        public ViewPropertyAnimator TranslationYBy(float value) { return Change(v => v.TranslationY += value); }
        public ViewPropertyAnimator X(float value) { return Change(v => v.SetX(value)); }
        public ViewPropertyAnimator Y(float value) { return Change(v => v.SetY(value)); }
        public ViewPropertyAnimator ScaleX(float value) { return Change(v => v.ScaleX = value); }
        public ViewPropertyAnimator ScaleY(float value) { return Change(v => v.ScaleY = value); }
        public ViewPropertyAnimator Rotation(float value) { return Change(v => v.Rotation = value); }
        public ViewPropertyAnimator SetDuration(long duration) { return this; }
        public ViewPropertyAnimator SetStartDelay(long delay) { return this; }
        public ViewPropertyAnimator SetInterpolator(Android.Animation.ITimeInterpolator interpolator) { return this; }
        public ViewPropertyAnimator SetListener(Android.Animation.Animator.IAnimatorListener l) { listener = l; return this; }
        public ViewPropertyAnimator WithEndAction(Action action) { endAction = action; return Change(v => { }); }
        public ViewPropertyAnimator WithStartAction(Action action) { startAction = action; return Change(v => { }); }
        public ViewPropertyAnimator WithLayer() { return this; }
        public void Start() { }
        public void Cancel() { changes.Clear(); }
    }
}
