// Stand-in for Android.App.Activity: a context with a window (a content frame holding the view tree), lifecycle callbacks run by the host's activity stack, results, options menu.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    internal enum ActivityState { Initialized, Created, Started, Resumed, Paused, Stopped, Destroyed }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() : base(null) { }
        public ContextThemeWrapper(Context @base, int themeResId) : base(@base) { }
        protected ContextThemeWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public virtual void SetTheme(int resid) { }
    }

    public class Activity : ContextThemeWrapper
    {
        Window window;
        Intent intent;
        LayoutInflater inflater;
        LoaderManager loaderManager;
        ActionBar actionBar;
        internal ActivityState State;
        internal Activity ResultTo;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal bool NoHistory;
        internal IMenu OptionsMenu;

        public Activity() { }
        protected Activity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Intent Intent { get { return intent; } set { intent = value; } }
        public Window Window { get { return window ?? (window = new Window(this)); } }
        public IWindowManager WindowManager { get { return Android.Views.WindowManager.Instance; } }
        public Application Application { get { return AndroidHost.Application; } }
        public View CurrentFocus { get { return Window.CurrentFocus; } }
        public virtual LayoutInflater LayoutInflater { get { return inflater ?? (inflater = new LayoutInflater(this)); } }
        public virtual MenuInflater MenuInflater { get { return new MenuInflater(this); } }
        public LoaderManager LoaderManager { get { return loaderManager ?? (loaderManager = new LoaderManager(this)); } }
        public virtual ActionBar ActionBar { get { return actionBar ?? (actionBar = new ActionBar()); } }
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed { get { return State == ActivityState.Destroyed; } }
        public bool IsChangingConfigurations { get { return false; } }
        public Activity Parent { get { return null; } }
        public ComponentName CallingActivity { get { return ResultTo == null ? null : new ComponentName(ResultTo, ResultTo.GetType()); } }
        public ComponentName ComponentName { get { return new ComponentName(this, GetType()); } }
        public int TaskId { get { return 1; } }
        public virtual string Title { get { return title; } set { title = value; } }
        string title;
        public void SetTitle(int titleId) { Title = GetString(titleId); }
        public virtual Java.Lang.ICharSequence TitleFormatted { get { return new Java.Lang.String(Title); } set { Title = value == null ? null : value.ToString(); } }
        public SoftInput RequestedSoftInputMode { get; set; }

        public virtual void SetContentView(int layoutResID) { Window.SetContentView(LayoutInflater.Inflate(layoutResID, Window.ContentFrame, false)); OnContentChanged(); }
        public virtual void SetContentView(View view) { Window.SetContentView(view); OnContentChanged(); }
        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params) { view.LayoutParameters = @params; SetContentView(view); }
        public virtual void AddContentView(View view, ViewGroup.LayoutParams @params) { Window.ContentFrame.AddView(view, @params); }
        public virtual View FindViewById(int id) { return Window.FindViewById(id); }
        public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }

        public virtual void Finish() { AndroidHost.FinishActivity(this); }
        public virtual void FinishAffinity() { AndroidHost.FinishAll(); }
        public virtual void FinishActivity(int requestCode) { AndroidHost.FinishActivityFor(this, requestCode); }
        public void SetResult(Result resultCode) { ResultCode = resultCode; }
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
        public override void StartActivity(Intent intent) { AndroidHost.StartActivity(this, intent, -1, null); }
        public virtual void StartActivityForResult(Intent intent, int requestCode) { AndroidHost.StartActivity(this, intent, requestCode, this); }
        public virtual void StartActivityForResult(Intent intent, int requestCode, Bundle options) { StartActivityForResult(intent, requestCode); }
        public void StartActivityForResult(Type activityType, int requestCode) { StartActivityForResult(new Intent(this, activityType), requestCode); }
        public virtual void OverridePendingTransition(int enterAnim, int exitAnim) { }
        public void RunOnUiThread(Action action) { if (AndroidHost.IsMainThread) action(); else AndroidHost.Post(action); }
        public void RunOnUiThread(Java.Lang.IRunnable action) { RunOnUiThread(action.Run); }
        public virtual void InvalidateOptionsMenu() { AndroidHost.Post(() => AndroidHost.CreateOptionsMenu(this)); }
        public void MoveTaskToBack(bool nonRoot) { }
        public void SetRequestedOrientation(Android.Content.PM.ScreenOrientation orientation) { }
        public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; }
        public bool ShowDialog(int id) { return false; }
        public void SetFinishOnTouchOutside(bool finish) { }
        public Java.Lang.Object LastNonConfigurationInstance { get { return null; } }

        protected virtual void OnCreate(Bundle savedInstanceState) { if (Application != null) Application.Dispatch(c => c.OnActivityCreated(this, savedInstanceState)); }
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { if (Application != null) Application.Dispatch(c => c.OnActivityStarted(this)); }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { if (Application != null) Application.Dispatch(c => c.OnActivityResumed(this)); }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { if (Application != null) Application.Dispatch(c => c.OnActivityPaused(this)); }
        protected virtual void OnStop() { if (Application != null) Application.Dispatch(c => c.OnActivityStopped(this)); }
        protected virtual void OnDestroy() { if (Application != null) Application.Dispatch(c => c.OnActivityDestroyed(this)); }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { if (Application != null) Application.Dispatch(c => c.OnActivitySaveInstanceState(this, outState)); }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        protected virtual void OnUserLeaveHint() { }
        public virtual void OnContentChanged() { }
        public virtual void OnBackPressed() { Finish(); }
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back) { OnBackPressed(); return true; }
            return false;
        }
        public virtual bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e) { return false; }
        public virtual bool OnTouchEvent(MotionEvent e) { return false; }
        public virtual bool DispatchTouchEvent(MotionEvent ev) { return OnTouchEvent(ev); }
        public virtual bool DispatchKeyEvent(KeyEvent e) { return e.Action == KeyEventActions.Down && OnKeyDown(e.KeyCode, e); }
        public virtual bool OnCreateOptionsMenu(IMenu menu) { return true; }
        public virtual bool OnPrepareOptionsMenu(IMenu menu) { return true; }
        public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }
        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item) { return OnOptionsItemSelected(item); }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnAttachedToWindow() { }
        public virtual void OnDetachedFromWindow() { }
        public virtual void OnLowMemory() { }
        public virtual void OnTrimMemory(TrimMemory level) { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }

        // Entry points for the host, which calls the protected callbacks as Android's ActivityThread does.
        internal void PerformCreate(Bundle state) { State = ActivityState.Created; OnCreate(state); OnPostCreate(state); }
        internal void PerformStart() { State = ActivityState.Started; OnStart(); }
        internal void PerformRestart() { OnRestart(); PerformStart(); }
        internal void PerformResume() { State = ActivityState.Resumed; OnResume(); OnPostResume(); }
        internal void PerformPause() { State = ActivityState.Paused; OnPause(); }
        internal void PerformStop() { State = ActivityState.Stopped; OnStop(); }
        internal void PerformDestroy() { State = ActivityState.Destroyed; OnDestroy(); Window.ContentFrame.DispatchDetached(); }
        internal void PerformNewIntent(Intent i) { OnNewIntent(i); }
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }
        internal void PerformSaveInstanceState(Bundle outState) { OnSaveInstanceState(outState); }

        public override string ToString() { return GetType().FullName + "@" + Handle.ToString("x"); }
    }

    public enum TrimMemory { Complete = 80, Moderate = 60, Background = 40, UiHidden = 20, RunningCritical = 15, RunningLow = 10, RunningModerate = 5 }

    // The platform action bar; the app uses the AppCompat one, this one only keeps its settings.
    public class ActionBar : Java.Lang.Object
    {
        public virtual string Title { get; set; }
        public virtual string Subtitle { get; set; }
        public virtual bool IsShowing { get; private set; } = true;
        public virtual void Show() { IsShowing = true; }
        public virtual void Hide() { IsShowing = false; }
        public virtual void SetDisplayHomeAsUpEnabled(bool value) { }
        public virtual void SetDisplayShowTitleEnabled(bool value) { }
        public virtual void SetDisplayShowHomeEnabled(bool value) { }
        public virtual void SetHomeButtonEnabled(bool value) { }
        public virtual void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { }
    }

    public class Application : ContextWrapper
    {
        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }

        readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        public Application() : base(null) { }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public static Context Context { get { return (Context)AndroidHost.Application ?? AndroidHost.CurrentActivity; } }
        public override Context ApplicationContext { get { return this; } }

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
        public virtual void OnLowMemory() { }
        public virtual void OnTrimMemory(TrimMemory level) { }
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { lock (callbacks) callbacks.Add(callback); }
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { lock (callbacks) callbacks.Remove(callback); }

        internal void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            IActivityLifecycleCallbacks[] cs;
            lock (callbacks) cs = callbacks.ToArray();
            foreach (var c in cs) call(c);
        }

        internal void PerformCreate() { OnCreate(); }
    }

    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public abstract class Service : ContextWrapper
    {
        protected Service() : base(null) { }
        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Application Application { get { return AndroidHost.Application; } }
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
        public virtual void OnLowMemory() { }
        public virtual void OnTrimMemory(TrimMemory level) { }
        [Obsolete] public virtual void OnStart(Intent intent, int startId) { }
        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            OnStart(intent, startId);
            return StartCommandResult.Sticky;
        }
        public abstract IBinder OnBind(Intent intent);
        public virtual bool OnUnbind(Intent intent) { return false; }
        public void StopSelf() { AndroidHost.StopService(this); }
        public void StopSelf(int startId) { AndroidHost.StopService(this); }
        public bool StopSelfResult(int startId) { AndroidHost.StopService(this); return true; }
        public void StartForeground(int id, Notification notification) { }
        public void StopForeground(bool removeNotification) { }

        internal void PerformCreate() { OnCreate(); }
        internal void PerformDestroy() { OnDestroy(); }
    }

    // Hands each started intent to OnHandleIntent, one at a time, on its own worker thread; stops itself when the queue is empty.
    public abstract class IntentService : Service
    {
        readonly Queue<Intent> queue = new Queue<Intent>();
        bool running;

        protected IntentService() { }
        protected IntentService(string name) { }
        protected IntentService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected abstract void OnHandleIntent(Intent intent);
        public void SetIntentRedelivery(bool enabled) { }
        public override IBinder OnBind(Intent intent) { return null; }

        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            lock (queue)
            {
                queue.Enqueue(intent);
                if (running) return StartCommandResult.NotSticky;
                running = true;
            }
            AndroidHost.RunInBackground(Work);
            return StartCommandResult.NotSticky;
        }

        void Work()
        {
            while (true)
            {
                Intent next;
                lock (queue)
                {
                    if (queue.Count == 0) { running = false; break; }
                    next = queue.Dequeue();
                }
                try { OnHandleIntent(next); }
                catch (Exception e) { AndroidHost.ReportCrash(GetType().Name + ".OnHandleIntent", e); }
            }
            AndroidHost.Post(() => { lock (queue) if (!running) StopSelf(); });
        }
    }
}

namespace Android.OS
{
    public interface IBinder : IJavaObject { }
    public class Binder : Java.Lang.Object, IBinder { }
}
