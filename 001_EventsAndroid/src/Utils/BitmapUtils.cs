/*
 * Picks a power-of-two decode sample size so a bitmap read with it stays at least the requested
 * size.
 */
using Android.Graphics;

namespace Events.Android.Utils
{
    public static class BitmapUtils
    {
        public static int CalculateInSampleSize (
            BitmapFactory.Options options, int reqWidth, int reqHeight)
        {

            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = height / 2;
                int halfWidth = width / 2;

                // Doubles while both halved sides still exceed the request: 4000x3000 toward
                // 500x500 checks 2000/1500 and 1000/750, then stops at 4 because 500 is not above
                // 500.
                while ((halfHeight / inSampleSize) > reqHeight && (halfWidth / inSampleSize) > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }
    }
}
