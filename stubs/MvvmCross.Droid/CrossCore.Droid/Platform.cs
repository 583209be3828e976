// Stand-in for MvvmCross 3's Cirrious.CrossCore.Droid(.Platform): the Android globals, the current top activity (tracked through the application's activity lifecycle callbacks) and the main-thread dispatcher posting to the main looper, and the trace into the Android log.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;

namespace Cirrious.CrossCore.Droid
{
    public interface IMvxAndroidGlobals
    {
        Assembly ExecutableAssembly { get; }
        Context ApplicationContext { get; }
    }
}

namespace Cirrious.CrossCore.Droid.Platform
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    public interface IMvxAndroidActivityLifetimeListener
    {
        void OnCreate(Activity activity);
        void OnResume(Activity activity);
        void OnDestroy(Activity activity);
    }

    // The live activities in creation order; the top one is the last created, started or resumed that is not destroyed.
    public class MvxAndroidLifetimeMonitor : Java.Lang.Object, IMvxAndroidCurrentTopActivity, IMvxAndroidActivityLifetimeListener, Application.IActivityLifecycleCallbacks
    {
        private readonly List<Activity> _activities = new List<Activity>();

        public Activity Activity
        {
            get
            {
                lock (_activities)
                    return _activities.Count == 0 ? null : _activities[_activities.Count - 1];
            }
        }

        private void MoveToTop(Activity activity)
        {
            lock (_activities)
            {
                _activities.Remove(activity);
                _activities.Add(activity);
            }
        }

        public void OnCreate(Activity activity) { MoveToTop(activity); }
        public void OnResume(Activity activity) { MoveToTop(activity); }

        public void OnDestroy(Activity activity)
        {
            lock (_activities)
                _activities.Remove(activity);
        }

        // As in MvvmCross 3, only the app's MvvmCross views report their lifetime: another library's activity (a sign-in page) never becomes the top one.
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState) { if (activity is Cirrious.MvvmCross.Droid.Views.IMvxAndroidView) OnCreate(activity); }
        public void OnActivityStarted(Activity activity) { if (activity is Cirrious.MvvmCross.Droid.Views.IMvxAndroidView) MoveToTop(activity); }
        public void OnActivityResumed(Activity activity) { if (activity is Cirrious.MvvmCross.Droid.Views.IMvxAndroidView) OnResume(activity); }
        public void OnActivityPaused(Activity activity) { }
        public void OnActivityStopped(Activity activity) { }
        public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }
        public void OnActivityDestroyed(Activity activity) { OnDestroy(activity); }
    }

    // MvvmCross's trace on Android: into the Android log, by level.
    public class MvxDebugTrace : IMvxTrace
    {
        public void Trace(MvxTraceLevel level, string tag, string message)
        {
            var priority = level == MvxTraceLevel.Error ? LogPriority.Error : level == MvxTraceLevel.Warning ? LogPriority.Warn : LogPriority.Debug;
            Log.WriteLine(priority, tag, message);
        }
    }

    // Runs the action at once on the main thread, otherwise posts it to the main looper; failures are traced, not thrown.
    public class MvxAndroidMainThreadDispatcher : IMvxMainThreadDispatcher
    {
        private Handler _handler;

        public static bool IsOnMainThread
        {
            get { return Looper.MyLooper() == Looper.MainLooper; }
        }

        public bool RequestMainThreadAction(Action action)
        {
            if (IsOnMainThread)
                Run(action);
            else
                (_handler ?? (_handler = new Handler(Looper.MainLooper))).Post(() => Run(action));
            return true;
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                MvxTrace.Error("Exception masked on the main thread: {0}", e);
            }
        }
    }
}
