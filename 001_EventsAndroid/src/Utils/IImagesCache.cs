/*
 * An obsolete cache contract with two parts: a memory cache of BitmapDrawables keyed by string,
 * and a reusable Bitmap set looked up by BitmapFactory.Options, plus EvictAll.
 */
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Events.Android.Utils
{
    [System.Obsolete("LegacyCode")]
    public interface IImagesCache
    {
        BitmapDrawable GetBitmapFromMemoryCache(string key);
        void AddBitmapToMemoryCache(string key, BitmapDrawable value);
        void AddBitmapToReusableSet(Bitmap bitmap, string key = null);
        Bitmap GetBitmapFromReusableSet(BitmapFactory.Options options);
        void EvictAll();
    }
}
