/*
 * Extension methods that hide or show the soft keyboard through the InputMethodManager and a
 * window token; each disposes the manager's managed wrapper when done.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;

namespace Events.Android.Utils
{
    static class KeyboardUtils
    {
        public static void HideKeyboard(this global::Android.App.Activity activity)
        {
            // CurrentFocus is null when no view has focus; the window's decor view
            // token is used then.
            using (var inputMethodManager = (global::Android.Views.InputMethods.InputMethodManager)activity.GetSystemService(Context.InputMethodService))
            {
                var windowToken = activity.CurrentFocus?.WindowToken ?? activity.Window?.DecorView?.WindowToken;
                // With neither a focused view nor a decor view there is no window to act on, so
                // nothing happens.
                if (windowToken == null)
                    return;
                inputMethodManager.HideSoftInputFromWindow(windowToken, HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// Unlike the activity overload, no fallback token is tried.
        /// </summary>
        public static void HideKeyboard(this View view)
        {
            using (var inputMethodManager = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService))
            {
                inputMethodManager.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
            }
        }

        public static void ShowKeybard(this View view)
        {
            using (var inputMethodManager = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService))
            {
                // This toggles rather than shows: if the keyboard is already visible, the call
                // hides it.
                inputMethodManager.ToggleSoftInputFromWindow(view.WindowToken, ShowSoftInputFlags.None, HideSoftInputFlags.None);
            }
        }
    }
}
