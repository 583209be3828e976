/*
 * Counts how many of the app's activities are currently started and resumed, raising and lowering
 * each counter from the matching lifecycle callbacks. After every change, the new count is written
 * to the private shared preferences file "lifecycle" under "started" or "resumed", where
 * ApplicationLifecycleAware reads it. The instance only gets these callbacks once it is registered
 * with the Application.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace Events.Android.App
{
    internal sealed class ActivityLifecycleCallbacks : Java.Lang.Object, Application.IActivityLifecycleCallbacks
    {
        readonly Context _context;
        /// <summary>
        /// The in-memory counters start at 0 for each instance and overwrite the stored value on
        /// each change, so a value left in preferences by an earlier process is replaced rather
        /// than continued.
        /// </summary>
        int _resumed;
        int _started;

        public ActivityLifecycleCallbacks(Context context)
        {
            _context = context;
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
            _resumed--;
            SaveResumed();
        }

        public void OnActivityResumed(Activity activity)
        {
            ++_resumed;
            SaveResumed();
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
            ++_started;
            SaveStarted();
        }

        public void OnActivityStopped(Activity activity)
        {
            _started--;
            SaveStarted();
        }

        private void SaveResumed()
        {
            // Apply stores the value in memory at once and writes it to disk in the background, so
            // readers in this process see the new count immediately.
            using (var preferences = _context.GetSharedPreferences("lifecycle", FileCreationMode.Private))
            using (var editor = preferences.Edit())
            {
                editor.PutInt("resumed", _resumed).Apply();
            }
        }

        private void SaveStarted()
        {
            using (var preferences = _context.GetSharedPreferences("lifecycle", FileCreationMode.Private))
            using (var editor = preferences.Edit())
            {
                editor.PutInt("started", _started).Apply();
            }
        }
    }
}
