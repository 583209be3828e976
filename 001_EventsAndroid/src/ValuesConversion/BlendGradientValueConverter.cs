/*
 * Turns a color string into a left-to-right gradient drawable from a 20 percent darker version of
 * the color to ColorUtils.Blend of that darker color; null or empty input gives no drawable.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Cirrious.CrossCore.Converters;
using Events.Android.Utils;
using Events.ValuesConversion;

namespace Events.Android.ValuesConversion
{
    [ValueConverter("BlendGradient")]
    sealed class BlendGradientValueConverter : MvxValueConverter<string, Drawable>
    {
        public BlendGradientValueConverter()
        {
         
        }

        protected override Drawable Convert(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value)){return null;}
            float[] hsv = new float[3];
            Color.ColorToHSV(Color.ParseColor(value), hsv);
            // Lowers the HSV value by a fifth: 0.5 becomes 0.4.
            hsv[2] = hsv[2] - hsv[2] * 0.2f;
            var color = Color.HSVToColor(hsv);
            int[] gradientColor = new int[] { color.ToArgb(), ColorUtils.Blend(color).ToArgb() };
            return new GradientDrawable(GradientDrawable.Orientation.LeftRight, gradientColor);
        }
    }
}
