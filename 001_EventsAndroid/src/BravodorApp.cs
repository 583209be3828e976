/*
 * Application class for the app: after base startup it registers an ActivityLifecycleCallbacks
 * object built with this application, so it receives lifecycle events of the app's activities.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Events.Android.App;

namespace Events.Android
{
    [Application]
    internal sealed class BravodorApp : Application
    {
        public BravodorApp(System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            RegisterActivityLifecycleCallbacks(new ActivityLifecycleCallbacks(this));
        }
    }
}
