/*
 * WebView client for the request-based interception callback added in API 21. It answers matching
 * JavaScript requests with local asset files.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Webkit;

namespace Events.Android.UniversalComponent
{
	internal sealed class UniversalWebViewClient : BaseUniversalWebViewClient
	{
		public UniversalWebViewClient( Context context, Boolean isNavigationEnabled )
			: base( context, isNavigationEnabled )
		{
		}

		public override WebResourceResponse ShouldInterceptRequest( WebView view, IWebResourceRequest request )
		{
			var response = base.ShouldInterceptRequest( view, request );

			// A pattern match whose group 1 names a file present in AssetsDir is answered with
			// that asset as UTF-8 JavaScript. A miss on either check leaves the base response
			// untouched.
			var match = _weblocalMather.Match( request.Url.ToString() );
			if ( match.Success )
			{
				var fileName = match.Groups[1].Value;
				if ( Context.Assets.List( AssetsDir ).Contains( fileName ) )
				{
					var path = Path.Combine( AssetsDir, fileName );
					response = new WebResourceResponse( "application/javascript", "UTF-8", Context.Assets.Open( path ) );
				}
			}
			return response;
		}
	}
}
