/*
 * WebView client for the pre-API-21 string-URL interception callback. It serves matching
 * JavaScript requests from local assets.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Webkit;

namespace Events.Android.UniversalComponent
{
	[Obsolete( "ShouldInterceptRequest(WebView, String) in 21 api deprecated" )]
	internal sealed class LegacyUniversalWebViewClient : BaseUniversalWebViewClient
	{
		public LegacyUniversalWebViewClient( Context context, Boolean isNavigationEnabled )
			: base( context, isNavigationEnabled )
		{
		}

		[Obsolete]
		public override WebResourceResponse ShouldInterceptRequest( WebView view, String url )
		{
			var response = base.ShouldInterceptRequest( view, url );
			// When the URL matches the base-class pattern, group 1 is taken as a file name. If
			// AssetsDir lists that file, it is returned from the assets as UTF-8 JavaScript;
			// otherwise the base response is kept.
			var match = _weblocalMather.Match( url );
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
