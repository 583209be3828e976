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
    }

    public class Activity : ContextThemeWrapper
    {
        Window window;
        Intent intent;
        LayoutInflater inflater;
        LoaderManager loaderManager;
        internal ActivityState State;
        internal Activity ResultTo;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal bool NoHistory;
        internal IMenu OptionsMenu;

        public Activity() { }

        public Intent Intent { get { return intent; } set { intent = value; } }
        public Window Window { get { return window ?? (window = new Window(this)); } }
        public IWindowManager WindowManager { get { return Android.Views.WindowManager.Instance; } }
        public Application Application { get { return AndroidHost.Application; } }
        public View CurrentFocus { get { return Window.CurrentFocus; } }
        public virtual LayoutInflater LayoutInflater { get { return inflater ?? (inflater = new LayoutInflater(this)); } }
        /// <summary>
        /// A new MenuInflater is made on each read here, while Android's Activity keeps and returns
        /// the same one.
        /// </summary>
        public virtual MenuInflater MenuInflater { get { return new MenuInflater(this); } }
        public LoaderManager LoaderManager { get { return loaderManager ?? (loaderManager = new LoaderManager(this)); } }
        public bool IsFinishing { get; internal set; }
        public virtual string Title { get { return title; } set { title = value; } }
        string title;

        public virtual void SetContentView(int layoutResID) { Window.SetContentView(LayoutInflater.Inflate(layoutResID, Window.ContentFrame, false)); }
        public virtual void SetContentView(View view) { Window.SetContentView(view); }
        public virtual View FindViewById(int id) { return Window.FindViewById(id); }
        public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }

        public virtual void Finish() { AndroidHost.FinishActivity(this); }
        public virtual void FinishActivity(int requestCode) { AndroidHost.FinishActivityFor(this, requestCode); }
        public override void StartActivity(Intent intent) { AndroidHost.StartActivity(this, intent, -1, null); }
        public virtual void StartActivityForResult(Intent intent, int requestCode) { AndroidHost.StartActivity(this, intent, requestCode, this); }

        /// <summary>
        /// When no Application is set, this and the other lifecycle callbacks reach no registered
        /// listeners; on Android every activity has an application, so the dispatch always happens.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { if (Application != null) Application.Dispatch(c => c.OnActivityCreated(this, savedInstanceState)); }
        protected virtual void OnStart() { if (Application != null) Application.Dispatch(c => c.OnActivityStarted(this)); }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { if (Application != null) Application.Dispatch(c => c.OnActivityResumed(this)); }
        protected virtual void OnPause() { if (Application != null) Application.Dispatch(c => c.OnActivityPaused(this)); }
        protected virtual void OnStop() { if (Application != null) Application.Dispatch(c => c.OnActivityStopped(this)); }
        protected virtual void OnDestroy() { if (Application != null) Application.Dispatch(c => c.OnActivityDestroyed(this)); }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { if (Application != null) Application.Dispatch(c => c.OnActivitySaveInstanceState(this, outState)); }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        public virtual void OnBackPressed() { Finish(); }
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // Back calls OnBackPressed at once on key down in this stub; Android's Activity only
            // starts tracking the key on key down and calls OnBackPressed from OnKeyUp when the
            // key is released.
            if (keyCode == Keycode.Back) { OnBackPressed(); return true; }
            return false;
        }
        public virtual bool OnTouchEvent(MotionEvent e) { return false; }
        public virtual bool OnCreateOptionsMenu(IMenu menu) { return true; }
        public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }

        // Entry points for the host, which calls the protected callbacks as Android's ActivityThread does.
        internal void PerformCreate(Bundle state) { State = ActivityState.Created; OnCreate(state); }
        internal void PerformStart() { State = ActivityState.Started; OnStart(); }
        internal void PerformRestart() { OnRestart(); PerformStart(); }
        internal void PerformResume() { State = ActivityState.Resumed; OnResume(); }
        internal void PerformPause() { State = ActivityState.Paused; OnPause(); }
        internal void PerformStop() { State = ActivityState.Stopped; OnStop(); }
        internal void PerformDestroy() { State = ActivityState.Destroyed; OnDestroy(); Window.ContentFrame.DispatchDetached(); }
        internal void PerformNewIntent(Intent i) { OnNewIntent(i); }
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }
        internal void PerformSaveInstanceState(Bundle outState) { OnSaveInstanceState(outState); }

        public override string ToString() { return GetType().FullName + "@" + Handle.ToString("x"); }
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
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { lock (callbacks) callbacks.Add(callback); }

        internal void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            IActivityLifecycleCallbacks[] cs;
            lock (callbacks) cs = callbacks.ToArray();
            foreach (var c in cs) call(c);
        }

        internal void PerformCreate() { OnCreate(); }
    }

    public enum StartCommandResult { Sticky = 1, NotSticky = 2 }

    [Flags]
    public enum StartCommandFlags { }

    public abstract class Service : ContextWrapper
    {
        protected Service() : base(null) { }
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
        [Obsolete] public virtual void OnStart(Intent intent, int startId) { }
        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            OnStart(intent, startId);
            return StartCommandResult.Sticky;
        }
        public void StopSelf() { AndroidHost.StopService(this); }

        internal void PerformCreate() { OnCreate(); }
        internal void PerformDestroy() { OnDestroy(); }
    }

    // Hands each started intent to OnHandleIntent, one at a time, on its own worker thread; stops itself when the queue is empty.
    public abstract class IntentService : Service
    {
        readonly Queue<Intent> queue = new Queue<Intent>();
        bool running;

        protected IntentService() { }

        protected abstract void OnHandleIntent(Intent intent);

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
