/*
 * Parses hex color strings with 3, 4, 6 or 8 digits into MvxColor values. TryParseColor wraps
 * ColorFromHexString and turns a null input or any exception it throws into false with a null
 * result.
 */
using System;
using Cirrious.CrossCore.UI;

namespace Events.Utils
{
	public static class ColorUtils
	{
		public static bool TryParseColor(string hexColor, out MvxColor result)
		{
			if (hexColor == null)
			{
				result = null;
				return false;
			}
			// Catches every exception, so a bad length (ArgumentException) and a non-hex digit
			// (FormatException) both yield false.
			try
			{
				result = ColorFromHexString(hexColor);
				return true;
			}
			catch (Exception)
			{
				result = null;
				return false;
			}
		}

		public static MvxColor ColorFromHexString(this string hexColor)
		{
			if (hexColor == null)
			{
				throw new ArgumentNullException();
			}
			// Every '#' is removed, not only a leading one, so "#f#0" counts as three digits.
			var color = hexColor.Replace("#", string.Empty);
			// Alpha stays at opaque 255 for the 3- and 6-digit forms.
			int a = 255;
			int r = 0, g = 0, b = 0;

			switch (color.Length)
			{
				case 3:
					// #rgb -> 112233
					r = ColorComponent(color, 0, 1);
					g = ColorComponent(color, 1, 1);
					b = ColorComponent(color, 2, 1);
					break;

				case 4:
					// #argb -> 11223344
					a = ColorComponent(color, 0, 1);
					r = ColorComponent(color, 1, 1);
					g = ColorComponent(color, 2, 1);
					b = ColorComponent(color, 3, 1);
					break;

				case 6:
					// #rrggbb
					r = ColorComponent(color, 0, 2);
					g = ColorComponent(color, 2, 2);
					b = ColorComponent(color, 4, 2);
					break;
				case 8:
					// #aarrggbb
					a = ColorComponent(color, 0, 2);
					r = ColorComponent(color, 2, 2);
					g = ColorComponent(color, 4, 2);
					b = ColorComponent(color, 6, 2);
					break;
				// Any other length, including an empty string, is rejected.
				default:
					throw new ArgumentException("invalid hex color string: " + hexColor);
			}

			return new MvxColor(r, g, b, a);
		}

		private static int ColorComponent(string colorString, int startIndex, int length)
		{
			var substring = colorString.Substring(startIndex, length);
			// Single digits are doubled, CSS-style, before parsing: "a" becomes "aa" = 170, so
			// "#f80" gives r=255, g=136, b=0.
			var duplicated = substring.Length == 2 ? substring : string.Format("{0}{0}", substring);
			return Int32.Parse(duplicated, System.Globalization.NumberStyles.HexNumber);
		}
	}
}
