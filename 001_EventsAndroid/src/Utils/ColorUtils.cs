/*
 * Color extension helpers: Blend maps each RGB channel through a power curve, WithAlpha replaces
 * alpha, and Blur darkens by lowering the HSV value.
 */
using System;
using Android.Graphics;
using System.Linq;

namespace Events.Android.Utils
{
	public static class ColorUtils
	{
		public static Color Blend (this Color source)
		{	
			var rgb = new [] { source.R, source.G, source.B };
			// The result is opaque; a channel of 128 becomes 96, and 0 stays 0.
			var result = rgb.Select (c => (byte)(Math.Pow (c, 1.41f) * 0.10311421171061316)).ToArray();
			return Color.Rgb (result[0], result[1], result[2]);
		}

		public static Color WithAlpha (this Color source, byte alpha)
		{
			source.A = alpha;
			return source;
		}

		public static Color Blur (this Color self, float value)
		{
			// Value is clamped to 0..1, so 0.25 lowers brightness by a quarter and 2 gives black.
			var tValue = Math.Min (1f, Math.Max (0f, value));

			var hsv = new float[3];
			Color.ColorToHSV (self, hsv);
			hsv [2] = hsv [2] - hsv [2] * tValue;
			return Color.HSVToColor (hsv);
		}
	}
}
