/*
 * Computes the pixel width a label needs: the text bounds under a Roboto Regular paint at the
 * medium text size, plus a margin dimension. Results are cached per string in a static dictionary
 * shared by all instances, so each distinct label is measured once. The paint and margin are
 * created lazily on the first conversion, from the top activity's context.
 */
using Android.Graphics;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Droid.Platform;
using System;
using System.Collections.Generic;


namespace Events.Android.ValuesConversion
{
    public sealed class FavoriteLocationLabelSizeConverter : MvxValueConverter<string, float>
    {
        private const string LTAG = "FavoriteLocationLabelSizeConverter";
        private const string TypefaceName = "Fonts/Roboto-Regular.ttf";

        /// <summary>
        /// Non-thread-safe Lazy plus a plain Dictionary, so conversions must stay on one thread.
        /// </summary>
        private readonly static Lazy<Paint> _paintInitializer = new Lazy<Paint>(InitDefaultPaint, false);

        private readonly static Lazy<float> _marginHolder = new Lazy<float>(() =>
            {
                var androidContext = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity.ApplicationContext;
                return androidContext.Resources.GetDimension(Resource.Dimension.size_pixel_4);
            }, false);

        private readonly static Dictionary<string, float> _simpleCache = new Dictionary<string, float>();

        #region Constructors

        public FavoriteLocationLabelSizeConverter()
        {

        }

        #endregion

        protected override float Convert(string value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            // Null is measured as an empty string.
            value = value ?? String.Empty;

            float size;

            if (!_simpleCache.TryGetValue(value, out size))
            {
                var testBounds = new Rect();
                _paintInitializer.Value.GetTextBounds(value, 0, value.Length, testBounds);
                // For example, bounds 120 px wide with an 8 px margin give 128.
                size = testBounds.Width() + _marginHolder.Value;
                _simpleCache.Add(value, size);
            }

            return size;
        }

        private static Paint InitDefaultPaint()
        {
            var paint = new Paint();

            var context = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity.ApplicationContext;
            var typeface = Typeface.CreateFromAsset(context.Assets, TypefaceName);
            paint.SetTypeface(typeface);
            paint.TextSize = context.Resources.GetDimension(Resource.Dimension.size_text_medium);

            return paint;
        }
    }
}
