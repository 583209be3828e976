/*
 * Converts between pixels, density-independent pixels and physical lengths for the current
 * display, and exposes the timeline's pixels-per-minute scale. Resources are fetched once, lazily,
 * with double-checked locking. The per-minute width is cached in a static field that all instances
 * share.
 */
namespace Events.Android.Services
{
    using global::Android.App;
    using global::Android.Content.Res;
    using global::Android.Util;

    using System;

    using Events.IOC;
    using Events.Services;

    using Math = System.Math;

    using Mvx = Cirrious.CrossCore.Mvx;

    [Implementation(Scope = Scope.AllDomainLazy, Lazy = false)]
    public class DimensionCalculator : Events.Services.PPMProvider
    {
        [Obsolete("Use Mvx.Resolve<PPMProvider> instead")]
        public static DimensionCalculator Instance => (DimensionCalculator) Mvx.Resolve<PPMProvider>();

        /// <summary>
        /// -1 means "not read yet"; the first access to PixelsInMinute replaces it.
        /// </summary>
        private static float PIM = -1;

        volatile Resources _res;
        
        readonly object _resInitCtx = new object();
        
        Resources Resources
        {
            get
            {
                // Once the field is set, the volatile read lets the fast path skip the lock; the
                // second null check inside the lock stops two threads from both assigning it.
                if (_res != null)
                {
                    return _res;
                }

                lock (_resInitCtx)
                {
                    if (_res == null)
                    {
                        _res = Application.Context.Resources;
                    }
                }

                return _res;
            }
        }

        public int DpFromPixels(float pixel)
        {
            DisplayMetrics displayMetrics = Application.Context.Resources.DisplayMetrics;
            // Divides by horizontal dpi over the 160 dpi baseline: at Xdpi 320, 100 px gives 100 /
            // 2 = 50.
            int dpInDevice = (int)Math.Round(pixel / (displayMetrics.Xdpi / 160));

            return dpInDevice;
        }

        public float PixelsFromDP(float dp)
        {
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, Resources.DisplayMetrics);
        }

        public float PixelsFromCentimeters(float centimeters)
        {
            // Centimetres are passed as millimetres because Mm is the unit used here: 2 cm goes in
            // as 20 mm.
            return TypedValue.ApplyDimension(ComplexUnitType.Mm, centimeters * 10, Resources.DisplayMetrics);
        }

        public float DPInMinute => DpFromPixels(PixelsInMinute);

        public float PixelsInMinute
        {
            get
            {
                if (PIM < 0)
                {
                    // GetDimension returns pixels as a float; the cast below drops the fraction,
                    // so 12.75 is stored as 12.
                    float pinMinute = Application.Context.Resources.GetDimension(Resource.Dimension.timeline_pin_width);
                    global::Android.Util.Log.Debug("DimensionCalculator", $"DP in minute = {pinMinute}");
                    PIM = (int) pinMinute;
                }
                return PIM;
            }
        }
        
	   public int HeaderHeight
		{
			get { return 0; }
		}
	}
}
