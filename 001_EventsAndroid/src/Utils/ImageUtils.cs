using Android.Graphics;
using Android.OS;
using Android.Runtime;

namespace Events.Android.Utils
{
  
    


    static class BitmapExtensions
    {
        public static bool CanUseForInBitmap(this Bitmap bitmap, BitmapFactory.Options options)
        {
            // Newer Android versions only require the decoded size to fit in the existing
            // allocation, while older versions require an exact size match.
            if (Build.VERSION.SdkInt > global::Android.OS.BuildVersionCodes.Kitkat)
            {
                // After Android 4.4 (KitKat) we can re-use if the byte size of the new bitmap
                // is smaller than the reusable bitmap candidate allocation byte count.
                int width = options.OutWidth / options.InSampleSize;
                int height = options.OutHeight / options.InSampleSize;
                // For example, a 1000x800 source with InSampleSize 2 in ARGB_8888 needs 500*400*4
                // = 800000 bytes.
                int byteCount = width * height * GetBytesPerPixel(bitmap.GetConfig());
                return byteCount <= bitmap.AllocationByteCount;
            }
            else
            {
                // On earlier versions, the dimensions must match exactly and the inSampleSize must be 1
                return bitmap.Width == options.OutWidth && bitmap.Height == options.OutHeight && options.InSampleSize == 1;
            }
        }

        private static int GetBytesPerPixel(Bitmap.Config config)
        {
            if (config == Bitmap.Config.Argb8888)
            {
                return 4;
            }
            if (config == Bitmap.Config.Rgb565)
            {
                return 2;
            }
            if (config == Bitmap.Config.Argb4444)
            {
                return 2;
            }
            if (config == Bitmap.Config.Alpha8)
            {
                return 1;
            }
            // Any unlisted config is counted as 1 byte per pixel, the same as Alpha8.
            return 1;
        }

        public static SoftReferenceHolder ToHolder(this Bitmap bitmap,Java.Lang.Object tag)
        {
            // The soft reference lets the garbage collector reclaim the bitmap under memory
            // pressure; readers must therefore handle a null from Get.
            var r = new Java.Lang.Ref.SoftReference(bitmap);
            return new SoftReferenceHolder() { Ref = r, Tag = tag };
        }
    }

    class SoftReferenceHolder : Java.Lang.Object
    {
        public Java.Lang.Ref.SoftReference Ref;
        public Java.Lang.Object Tag;
    }
}
