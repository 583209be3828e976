/*
 * Computes how large a bitmap should be drawn or decoded to fit a target size.
 */
using System;
using Android.Graphics;
using Events.Services;

namespace Events.Android.Utils
{
    sealed class ScaleCalculator
    {
        private const string LTAG = "ScaleCalculator";

        public ScaleCalculator()
        {
        }
       
        public static Dimension ScaledDimensions(Bitmap source, Dimension dst)
        {
            // Comparing the arctangents of height/width compares aspect ratios: a larger angle
            // means the source is taller for its width than the target. For source 400x800 into
            // 200x200, scale is 0.25 and the result is 100x200.
            double bitmapAngle = Math.Atan((double)source.Height / source.Width);
            double maxVectorAngle = Math.Atan((double)dst.Height / dst.Width);
            Dimension scalesSides = dst.Clone();
            float scale = bitmapAngle > maxVectorAngle ? 
                (float)dst.Height / source.Height : (float)dst.Width / source.Width;
            if (scale < 1.0f && bitmapAngle > maxVectorAngle)
            {
                scalesSides.Width = source.Width * scale;
            }
            else if (bitmapAngle <= maxVectorAngle)
            {
                scalesSides.Height = source.Height * scale;
            }
            else
            {
                // A taller source that would need enlarging, such as 100x200 into 200x200, yields
                // Dimension.Empty.
                scalesSides = Dimension.Empty;
            }
            return scalesSides;
        }

        public static int CalculateInSampleSize(BitmapFactory.Options options,Dimension dim)
        {
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            if (height > dim.Height || width > dim.Width)
            {
                int halfHeight = height / 2;
                int halfWidth = width / 2;
                // Doubles only while both halves exceed the target: 4000x3000 into 500x500 gives
                // 4.
                while ((halfHeight / inSampleSize) > dim.Height
                        && (halfWidth / inSampleSize) > dim.Width)
                {
                    inSampleSize *= 2;
                }
            }
            return inSampleSize;
        }
    }
}
