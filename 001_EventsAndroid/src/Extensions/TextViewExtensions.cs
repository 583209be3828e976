/*
 * Applies a named font to a TextView in normal style, using an IAndroidTypefaceManager resolved
 * once from the Mvx container when the class is initialized.
 */
using Android.Graphics;
using Android.Widget;
using Cirrious.CrossCore;
using Events.Android.Services;

namespace Events.Android.Extensions
{
	public static class TextViewExtensions
	{
		public static void SetFont(this TextView textView, string fontName)
		{
			textView.SetTypeface(_typefaceManager.GetTypeface(fontName), TypefaceStyle.Normal);
		}

		private static readonly IAndroidTypefaceManager _typefaceManager = Mvx.Resolve<IAndroidTypefaceManager>();
	}
}
