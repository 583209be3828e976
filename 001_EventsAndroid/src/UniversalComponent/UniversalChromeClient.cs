/*
 * A WebChromeClient that re-raises each page-load progress report from the WebView as a
 * ProgressChanged event, then lets the base class handle it.
 */
using Android.Content;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using System;

namespace Events.Android.UniversalComponent
{
	internal class UniversalChromeClient : WebChromeClient
	{
		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

		public UniversalChromeClient ()
			: base()
		{
		}


		public override void OnProgressChanged (WebView view, int newProgress)
		{
			// Skipped when nothing is subscribed.
			if (this.ProgressChanged!=null)
			{
				this.ProgressChanged (this, new ProgressChangedEventArgs (newProgress));
			}

			base.OnProgressChanged (view, newProgress);
		}
	}
}
