// Stand-in for Android.Views.View: keeps its state (id, visibility, enabled, tag, padding, layout params, scroll, listeners); measures and lays out plainly; never draws.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum OverScrollMode { Never = 2 }

    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }

    public interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
        void RequestLayout();
    }

    public class View : Java.Lang.Object
    {
        public interface IOnClickListener : IJavaObject { void OnClick(View v); }
        public interface IOnTouchListener : IJavaObject { bool OnTouch(View v, MotionEvent e); }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; private set; }
        }

        public class LongClickEventArgs : EventArgs
        {
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; private set; }
        }

        public class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
            {
                Left = left; Top = top; Right = right; Bottom = bottom;
            }
            public int Left { get; private set; }
            public int Top { get; private set; }
            public int Right { get; private set; }
            public int Bottom { get; private set; }
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, [GeneratedEnum] MeasureSpecMode mode) { return (size & 0x3FFFFFFF) | (int)mode; }
            public static MeasureSpecMode GetMode(int measureSpec) { return (MeasureSpecMode)(measureSpec & unchecked((int)0xC0000000)); }
            public static int GetSize(int measureSpec) { return measureSpec & 0x3FFFFFFF; }
        }

        public class BaseSavedState : AbsSavedState
        {
            public BaseSavedState(IParcelable superState) : base(superState) { }
            public BaseSavedState(Parcel source) : base(source) { }
        }

        public const int NoId = -1;

        ViewStates visibility;
        bool enabled = true;
        ViewGroup.LayoutParams layoutParams;
        Drawable background;
        IOnClickListener clickListener;
        IOnTouchListener touchListener;
        ViewTreeObserver floatingObserver;
        Dictionary<int, Java.Lang.Object> keyedTags;
        internal IViewParent parent;
        internal Window window;
        int left, top, right, bottom;
        float alpha = 1;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
        {
            Context = context;
            if (attrs != null) ApplyAttributes(attrs);
        }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        // The common layout attributes that a view reads in its constructor.
        internal virtual void ApplyAttributes(IAttributeSet attrs)
        {
            var a = new LayoutAttributes(attrs);
            var id = a.Reference("id");
            if (id != 0) Id = id;
            switch (a.String("visibility"))
            {
                case "gone": visibility = ViewStates.Gone; break;
                case "invisible": visibility = ViewStates.Invisible; break;
            }
            var s = a.String("enabled");
            if (s != null) enabled = s == "true";
            s = a.String("clickable");
            if (s != null) Clickable = s == "true";
            s = a.String("tag");
            if (s != null) Tag = new Java.Lang.String(s);
            s = a.String("alpha");
            if (s != null) alpha = a.Float("alpha", 1);
            var p = a.Dimension("padding", -1);
            SetPadding(a.Dimension("paddingLeft", a.Dimension("paddingStart", p < 0 ? 0 : p)), a.Dimension("paddingTop", p < 0 ? 0 : p),
                a.Dimension("paddingRight", a.Dimension("paddingEnd", p < 0 ? 0 : p)), a.Dimension("paddingBottom", p < 0 ? 0 : p));
            var bg = a.Drawable("background");
            if (bg != null) background = bg;
            MinimumHeight = a.Dimension("minHeight", 0);
            MinimumWidth = a.Dimension("minWidth", 0);
        }

        public Context Context { get; internal set; }
        public Resources Resources { get { return Context == null ? Resources.Instance : Context.Resources; } }
        public virtual int Id { get; set; } = NoId;
        public Java.Lang.Object Tag { get; set; }
        public Java.Lang.Object GetTag(int key) { Java.Lang.Object v; return keyedTags != null && keyedTags.TryGetValue(key, out v) ? v : null; }
        public void SetTag(int key, Java.Lang.Object tag) { (keyedTags ?? (keyedTags = new Dictionary<int, Java.Lang.Object>()))[key] = tag; }

        public virtual ViewStates Visibility
        {
            get { return visibility; }
            set
            {
                if (visibility == value) return;
                visibility = value;
                RequestLayout();
            }
        }

        public virtual bool Enabled { get { return enabled; } set { enabled = value; RefreshDrawableState(); } }
        public virtual bool Activated { get { return activated; } set { activated = value; RefreshDrawableState(); } }
        bool activated, pressed, selected;
        public virtual bool Pressed { get { return pressed; } set { pressed = value; RefreshDrawableState(); } }
        public virtual bool Selected { get { return selected; } set { selected = value; RefreshDrawableState(); } }
        public bool Clickable { get; set; }
        public bool IsFocused { get { return window != null && window.focused == this; } }
        public virtual bool HasFocus { get { return IsFocused; } }
        public bool IsShown
        {
            get
            {
                for (View v = this; v != null; v = v.Parent as View)
                    if (v.Visibility != ViewStates.Visible) return false;
                return window != null;
            }
        }
        public bool IsInEditMode { get { return false; } }
        public int MinimumHeight { get; set; }
        public int MinimumWidth { get; set; }

        public float Alpha { get { return alpha; } set { alpha = value; } }
        public float Elevation { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public float PivotX { get; set; }
        public float PivotY { get; set; }
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public void SetX(float x) { TranslationX = x - left; }
        public void SetY(float y) { TranslationY = y - top; }

        public int Left { get { return left; } set { left = value; } }
        public int Top { get { return top; } set { top = value; } }
        public int Right { get { return right; } set { right = value; } }
        public int Bottom { get { return bottom; } set { bottom = value; } }
        public int Width { get { return right - left; } }
        public int Height { get { return bottom - top; } }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public virtual void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; RequestLayout(); }

        public virtual ViewGroup.LayoutParams LayoutParameters
        {
            get { return layoutParams; }
            set
            {
                layoutParams = value;
                RequestLayout();
            }
        }

        public IViewParent Parent { get { return parent; } }

        public Drawable Background { get { return background; } set { SetBackgroundDrawable(value); } }
        public virtual void SetBackgroundDrawable(Drawable d)
        {
            background = d;
            Invalidate();
        }
        public void SetBackground(Drawable d) { SetBackgroundDrawable(d); }
        public virtual void SetBackgroundColor(Color color) { SetBackgroundDrawable(new ColorDrawable(color)); }
        public virtual void SetBackgroundResource(int resid) { SetBackgroundDrawable(resid == 0 ? null : Resources.GetDrawable(resid)); }

        /// <summary>
        /// Setting ScrollX or ScrollY directly stores the value without OnScrollChanged; Android's
        /// setScrollX and setScrollY go through scrollTo, which calls it.
        /// </summary>
        public int ScrollX { get; set; }
        public int ScrollY { get; set; }
        public virtual void ScrollTo(int x, int y)
        {
            if (x == ScrollX && y == ScrollY) return;
            int ox = ScrollX, oy = ScrollY;
            ScrollX = x; ScrollY = y;
            OnScrollChanged(x, y, ox, oy);
        }
        public virtual void ScrollBy(int x, int y) { ScrollTo(ScrollX + x, ScrollY + y); }
        public OverScrollMode OverScrollMode { get; set; }

        public Android.Views.Animations.Animation Animation { get; set; }
        public void StartAnimation(Android.Views.Animations.Animation animation) { Animation = animation; animation.Run(this); }
        ViewPropertyAnimator animator;
        public ViewPropertyAnimator Animate() { return animator ?? (animator = new ViewPropertyAnimator(this)); }

        /// <summary>
        /// A new main-looper Handler is made on each read, attached or not; Android returns the
        /// window's handler, and null while the view is detached.
        /// </summary>
        public Handler Handler { get { return new Handler(Looper.MainLooper); } }
        public bool Post(Action action) { AndroidHost.Enqueue(this, action, action, 0); return true; }
        public bool PostDelayed(Action action, long delayMillis) { AndroidHost.Enqueue(this, action, action, delayMillis); return true; }
        public bool RemoveCallbacks(Action action) { AndroidHost.RemoveMessages(this, action); return true; }

        public ViewTreeObserver ViewTreeObserver
        {
            get
            {
                if (window != null) return window.Observer;
                return floatingObserver ?? (floatingObserver = new ViewTreeObserver());
            }
        }

        public IBinder WindowToken { get { return window == null ? null : window.Token; } }
        /// <summary>
        /// The delegate is only stored: touch dispatch never consults it, while Android's
        /// onTouchEvent hands touches within its bounds to it.
        /// </summary>
        public TouchDelegate TouchDelegate { get; set; }

        public virtual void BringToFront() { var g = Parent as ViewGroup; if (g != null) g.BringChildToFront(this); }

        public static View Inflate(Context context, int resource, ViewGroup root) { return LayoutInflater.From(context).Inflate(resource, root); }

        public View FindViewById(int id) { return id == NoId ? null : FindViewTraversal(id); }
        public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }
        internal virtual View FindViewTraversal(int id) { return Id == id ? this : null; }
        internal virtual View FindViewWithTagTraversal(Java.Lang.Object tag) { return tag != null && tag.Equals(Tag) ? this : null; }

        /// <summary>
        /// Gives the raw layout bounds, ignoring the translation, scale and rotation that Android's
        /// getHitRect applies.
        /// </summary>
        public void GetHitRect(Rect outRect) { outRect.Set(left, top, right, bottom); }

        EventHandler click;
        // Adding a handler makes the view clickable, as the listener behind it does on Android.
        public event EventHandler Click { add { click += value; Clickable = true; } remove { click -= value; } }
        /// <summary>
        /// Nothing in this stub raises LongClick; Android raises it after a press held long enough.
        /// </summary>
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public void SetOnClickListener(IOnClickListener l) { clickListener = l; if (l != null) Clickable = true; }
        public void SetOnTouchListener(IOnTouchListener l) { touchListener = l; }
        internal bool HasClickHandler { get { return clickListener != null || click != null; } }

        // A tap as Android's OnTouchEvent ends it: listener, then Click handlers.
        public virtual bool PerformClick()
        {
            var handled = false;
            // The listener and the Click handlers are kept apart and both run; in Xamarin.Android
            // the Click event rides on the one OnClickListener, so SetOnClickListener replaces its
            // handlers.
            if (clickListener != null) { clickListener.OnClick(this); handled = true; }
            if (click != null) { click(this, EventArgs.Empty); handled = true; }
            return handled;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && enabled && touchListener.OnTouch(this, e)) return true;
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled) return true;
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!enabled) return Clickable;
            // Any Up event clicks a clickable enabled view, with no earlier Down and no check that
            // the touch ended inside it; Android clicks only when the press began on the view and
            // was not cancelled or moved out.
            if (e.Action == MotionEventActions.Up && (Clickable || HasClickHandler)) { PerformClick(); return true; }
            return Clickable;
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) { return false; }

        public bool RequestFocus()
        {
            // Any visible view takes focus, and true is returned even when detached; Android also
            // requires the view to be focusable and returns false otherwise.
            if (visibility != ViewStates.Visible) return false;
            if (window != null) window.SetFocus(this);
            return true;
        }
        internal void DispatchFocusChanged(bool gained)
        {
            if (FocusChange != null) FocusChange(this, new FocusChangeEventArgs(gained));
        }

        public int[] GetDrawableState()
        {
            var states = new List<int>();
            if (enabled) states.Add(Android.Resource.Attribute.StateEnabled);
            if (pressed) states.Add(Android.Resource.Attribute.StatePressed);
            if (selected) states.Add(Android.Resource.Attribute.StateSelected);
            if (activated) states.Add(Android.Resource.Attribute.StateActivated);
            if (IsFocused) states.Add(Android.Resource.Attribute.StateFocused);
            return states.ToArray();
        }
        public void RefreshDrawableState() { DrawableStateChanged(); }
        /// <summary>
        /// Does nothing, so the background drawable's state never follows the view's; Android's
        /// version pushes the drawable state to the background.
        /// </summary>
        protected virtual void DrawableStateChanged() { }

        /// <summary>
        /// Does nothing and OnDraw is never called; Android schedules a redraw.
        /// </summary>
        public virtual void Invalidate() { }
        public bool IsLayoutRequested { get; private set; }
        public virtual void RequestLayout()
        {
            if (IsLayoutRequested) return;
            IsLayoutRequested = true;
            if (parent != null) parent.RequestLayout();
            else if (window != null) AndroidHost.RequestLayout();
        }

        /// <summary>
        /// OnMeasure runs on every call, with no cache by spec and no check that it called
        /// SetMeasuredDimension, which Android enforces with an IllegalStateException.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { OnMeasure(widthMeasureSpec, heightMeasureSpec); }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(GetDefaultSize(SuggestedMinimumWidth, widthMeasureSpec), GetDefaultSize(SuggestedMinimumHeight, heightMeasureSpec));
        }
        protected int SuggestedMinimumWidth { get { return Math.Max(MinimumWidth, background == null ? 0 : background.MinimumWidth); } }
        protected int SuggestedMinimumHeight { get { return Math.Max(MinimumHeight, background == null ? 0 : background.MinimumHeight); } }
        public static int GetDefaultSize(int size, int measureSpec)
        {
            var mode = MeasureSpec.GetMode(measureSpec);
            return mode == MeasureSpecMode.Unspecified ? size : MeasureSpec.GetSize(measureSpec);
        }
        public static int ResolveSize(int size, int measureSpec)
        {
            var mode = MeasureSpec.GetMode(measureSpec);
            var specSize = MeasureSpec.GetSize(measureSpec);
            return mode == MeasureSpecMode.Exactly ? specSize : mode == MeasureSpecMode.AtMost ? Math.Min(size, specSize) : size;
        }
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }

        public void Layout(int l, int t, int r, int b)
        {
            int ol = left, ot = top, or = right, ob = bottom;
            bool changed = l != ol || t != ot || r != or || b != ob;
            left = l; top = t; right = r; bottom = b;
            OnLayout(changed, l, t, r, b);
            IsLayoutRequested = false;
            if (changed && LayoutChange != null) LayoutChange(this, new LayoutChangeEventArgs(l, t, r, b, ol, ot, or, ob));
        }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { }
        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
        /// <summary>
        /// Returns null, where Android's base View returns an empty saved state.
        /// </summary>
        protected virtual IParcelable OnSaveInstanceState() { return null; }
        protected virtual void OnRestoreInstanceState(IParcelable state) { }

        internal virtual void DispatchAttached(Window w)
        {
            if (window == w) return;
            window = w;
            if (floatingObserver != null) { w.Observer.Merge(floatingObserver); floatingObserver = null; }
            OnAttachedToWindow();
        }

        internal virtual void DispatchDetached()
        {
            if (window == null) return;
            if (IsFocused) window.focused = null;
            window = null;
            OnDetachedFromWindow();
        }

        public override string ToString()
        {
            // Gives the class name and the id's resource name, while Android's gives a longer
            // description with hash code, flags and bounds.
            var name = Id == NoId ? null : AppResources.NameOf(Id);
            return GetType().Name + (name == null ? "" : "#" + name);
        }
    }

    public abstract class AbsSavedState : Java.Lang.Object, IParcelable
    {
        protected AbsSavedState(IParcelable superState) { SuperState = superState; }
        /// <summary>
        /// Reads nothing from the parcel, so SuperState stays null; Android's reads the superstate
        /// back from it.
        /// </summary>
        protected AbsSavedState(Parcel source) { }

        public IParcelable SuperState { get; private set; }
        public int DescribeContents() { return 0; }
        public virtual void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags) { dest.WriteParcelable(SuperState, flags); }
    }

    public class TouchDelegate : Java.Lang.Object
    {
        public TouchDelegate(Rect bounds, View delegateView) { }
    }

    // Layout listeners of a window; the host calls them after each layout pass.
    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        public interface IOnGlobalLayoutListener : IJavaObject { void OnGlobalLayout(); }

        readonly List<IOnGlobalLayoutListener> globalLayoutListeners = new List<IOnGlobalLayoutListener>();

        public bool IsAlive { get; private set; } = true;

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener l) { CheckAlive(); globalLayoutListeners.Add(l); AndroidHost.RequestLayout(); }
        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener l) { CheckAlive(); globalLayoutListeners.Remove(l); }
        public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener l) { RemoveOnGlobalLayoutListener(l); }

        void CheckAlive() { if (!IsAlive) throw new Java.Lang.IllegalStateException("This ViewTreeObserver is not alive, call getViewTreeObserver() again"); }

        // A detached view's observer hands its listeners to the window's one when the view is attached, and dies.
        internal void Merge(ViewTreeObserver floating)
        {
            globalLayoutListeners.AddRange(floating.globalLayoutListeners);
            floating.IsAlive = false;
        }

        public void DispatchOnGlobalLayout()
        {
            foreach (var l in globalLayoutListeners.ToArray()) l.OnGlobalLayout();
        }
    }
}
