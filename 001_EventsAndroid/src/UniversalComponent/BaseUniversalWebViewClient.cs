/*
 * A WebView client for the universal component that reports load results through two events and
 * decides how link clicks are handled. CreateNew picks a concrete subclass by the device's API
 * level. The isNavigationEnabled flag, set at construction, chooses between staying in the WebView
 * and handing links to another app.
 */
using System;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Net.Http;
using Android.OS;
using Android.Webkit;

namespace Events.Android.UniversalComponent
{
    internal abstract class BaseUniversalWebViewClient : WebViewClient
    {
        protected const string AssetsDir = "universal_component";
        protected static readonly Regex _weblocalMather;

        private readonly Context _context;
        private readonly bool _isNavigationEnabled;

        public static BaseUniversalWebViewClient CreateNew(Context context, bool isNavigationEnabled)
        {
            // идем финтить ушами провером версии. cast из строки к инту не работает, 
            // поэтому смотрим на SdkInt и на сравнение его с Build.VERSION_CODES.LOLLIPOP, а не просто делаем (int) Build.VERSION.Sdk 
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop)
            {
                // Lollipop is API level 21: devices at 21 or above get UniversalWebViewClient, and
                // older ones get the legacy client.
                return new UniversalWebViewClient(context, isNavigationEnabled);
            }
            else
            {
                return new LegacyUniversalWebViewClient(context, isNavigationEnabled);
            }
        }

        protected BaseUniversalWebViewClient(Context context, bool isNavigationEnabled)
        {
            _context = context;
            _isNavigationEnabled = isNavigationEnabled;
        }

        protected Context Context
        {
            get { return _context; }
        }

        public override void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl)
        {
            // Loading stops whether or not listeners are attached. Any listeners receive one
            // string that combines the error code, description and failing URL.
            view.StopLoading();

            if (LoadingFailed == null)
            {
                return;
            }

            LoadingFailed(
                this,
                new LoadingFailedEventArgs(
                    view,
                    string.Format("errorCode: {0}, description: {1}, failingUrl: {2}", errorCode, description,
                        failingUrl)));
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            if (LoadingFinished == null)
            {
                return;
            }

            // Raised after the base handler runs, carrying the URL that finished.
            LoadingFinished(this, new LoadingFinishedEventArgs(url));
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            if (_isNavigationEnabled)
            {
                // android meet the pdf firstly, google docs then
                if (url != null && url.EndsWith(".pdf"))
                {
                    // A link ending in .pdf is loaded in the same WebView through this viewer,
                    // with the original address appended as the url parameter. The method then
                    // returns true.
                    const string GooglePdfUrl = "https://docs.google.com/gview?embedded=true&url=";
                    url = GooglePdfUrl + url;
                    view.LoadUrl(url);
                }
                else
                {
                    // The base WebViewClient returns false, so the WebView loads non-PDF links
                    // itself.
                    return base.ShouldOverrideUrlLoading(view, url);
                }
                return true;
            }
            else
            {
                // With navigation disabled, every link, PDF or not, goes to an external
                // ACTION_VIEW activity. Returning true keeps the WebView from loading it.
                var uri = global::Android.Net.Uri.Parse(url);
                using (var intent = new Intent(Intent.ActionView, uri))
                {
                    _context.StartActivity(intent);
                }

                return true;
            }
        }

        static BaseUniversalWebViewClient()
        {
            // Matches universal_component URLs on the app's custom scheme and captures the first
            // path segment. That segment is a word character or @, followed by word characters,
            // dots, colons, @ signs or hyphens.
            _weblocalMather = new Regex(@"bravodor://universal_component/([\w@][\w.:@-]+)");
        }

        public event EventHandler<LoadingFailedEventArgs> LoadingFailed;
        public event EventHandler<LoadingFinishedEventArgs> LoadingFinished;
    }
}
