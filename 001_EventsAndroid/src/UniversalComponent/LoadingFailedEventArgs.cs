/*
 * Event data for a failed web view load, carrying the web view that failed and a message about the
 * failure.
 */
using System;
using Android.Webkit;

namespace Events.Android.UniversalComponent
{
	internal sealed class LoadingFailedEventArgs
		: EventArgs
	{
		public LoadingFailedEventArgs( WebView webView, String message )
		{
			WebView = webView;
			Message = message;
		}

		public WebView WebView { get; private set; }
		public String Message { get; private set; }
	}
}
