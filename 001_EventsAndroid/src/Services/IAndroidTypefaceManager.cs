/*
 * Looks up an Android Typeface by its string name.
 */
using Android.Graphics;

namespace Events.Android.Services
{
    public interface IAndroidTypefaceManager
    {
        Typeface GetTypeface(string name);
    }
}
