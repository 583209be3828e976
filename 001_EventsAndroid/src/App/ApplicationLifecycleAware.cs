/*
 * Answers whether the app has any started or resumed activity by reading the counters that
 * ActivityLifecycleCallbacks stores in the "lifecycle" preferences file.
 */
using Android.Content;

namespace Events.Android.App
{
    internal sealed class ApplicationLifecycleAware
    {
        private readonly Context _context;

        public ApplicationLifecycleAware(Context context)
        {
            _context = context;
        }

        public bool IsVisible
        {
            get
            {
                using (var preferences = _context.GetSharedPreferences("lifecycle", FileCreationMode.Private))
                {
                    // A missing key reads as 0, so before any activity has started the app counts
                    // as not visible.
                    return preferences.GetInt("started", 0) > 0;
                }
            }
        }

        public bool InForegraund
        {
            get
            {
                using (var preferences = _context.GetSharedPreferences("lifecycle", FileCreationMode.Private))
                {
                    return preferences.GetInt("resumed", 0) > 0;
                }
            }
        }
    }
}
