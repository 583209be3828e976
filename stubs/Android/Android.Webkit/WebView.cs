// Stand-in for Android.Webkit: a WebView with no browser engine: it keeps its URL, history, settings and JavaScript interfaces; each load asks its client for the page and the page's scripts (ShouldInterceptRequest), else fetches the page's text over HTTP, runs nothing, and finishes or fails through its clients.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Webkit
{
    public enum ClientError { HostLookup = -2, Io = -7, FileNotFound = -14 }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool AllowFileAccess { get; set; } = true;
        public bool AllowContentAccess { get; set; } = true;
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public string DefaultTextEncodingName { get; set; } = "UTF-8";
        public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 5.0; Console) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Chrome/37.0.0.0 Mobile Safari/537.36";
    }

    public interface IValueCallback : IJavaObject { void OnReceiveValue(Java.Lang.Object value); }

    public interface IWebResourceRequest : IJavaObject
    {
        Android.Net.Uri Url { get; }
    }

    public class WebResourceResponse : Java.Lang.Object
    {
        public WebResourceResponse(string mimeType, string encoding, Stream data) { MimeType = mimeType; Encoding = encoding; Data = data; }
        public string MimeType { get; set; }
        public string Encoding { get; set; }
        public Stream Data { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }

    public class WebViewClient : Java.Lang.Object
    {
        public WebViewClient() { }
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) { return false; }
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) { return ShouldOverrideUrlLoading(view, request.Url.ToString()); }
        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, string url) { return null; }
        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) { return ShouldInterceptRequest(view, request.Url.ToString()); }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnReceivedError(WebView view, [GeneratedEnum] ClientError errorCode, string description, string failingUrl) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public WebChromeClient() { }
        public virtual void OnProgressChanged(WebView view, int newProgress) { }
    }

    sealed class ResourceRequest : Java.Lang.Object, IWebResourceRequest
    {
        public ResourceRequest(string url) { Url = Android.Net.Uri.Parse(url); }
        public Android.Net.Uri Url { get; private set; }
    }

    public class WebView : AbsoluteLayout
    {
        static readonly System.Text.RegularExpressions.Regex ScriptSource = new System.Text.RegularExpressions.Regex(@"<script[^>]*\bsrc\s*=\s*[""']([^""']+)[""']", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        readonly WebSettings settings = new WebSettings();
        readonly List<string> history = new List<string>();
        readonly Dictionary<string, Java.Lang.Object> interfaces = new Dictionary<string, Java.Lang.Object>();
        readonly List<string> servedResources = new List<string>();
        WebViewClient client = new WebViewClient();
        WebChromeClient chrome = new WebChromeClient();

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public WebSettings Settings { get { return settings; } }
        public string Url { get; private set; }
        public int Progress { get; private set; }
        // The HTML last given with LoadData/LoadDataWithBaseURL, and the base URL it came with.
        public string LoadedData { get; private set; }
        public string BaseUrl { get; private set; }
        // The objects given to AddJavascriptInterface, by the name a page's scripts call them by.
        public IDictionary<string, Java.Lang.Object> JavascriptInterfaces { get { return interfaces; } }
        // The URLs of the pages and scripts that the app's client served itself (ShouldInterceptRequest).
        public IList<string> ServedResources { get { return servedResources; } }

        public void SetWebViewClient(WebViewClient c) { client = c ?? new WebViewClient(); }
        public void SetWebChromeClient(WebChromeClient c) { chrome = c ?? new WebChromeClient(); }
        /// <summary>
        /// The object is only kept, since no script runs; Android exposes its annotated methods to
        /// the page's JavaScript.
        /// </summary>
        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) { interfaces[interfaceName] = obj; }

        public void LoadUrl(string url) { LoadUrl(url, null); }

        public void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders)
        {
            // javascript: URLs are only logged here, unlike Android, which runs the script in the
            // current page.
            if (url != null && url.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
            {
                AndroidHost.Log("WebView", "script: " + url);
                return;
            }
            // The extra headers are ignored here; Android sends them with the request.
            Load(url, null, null, true);
        }
        /// <summary>
        /// mimeType, encoding and historyUrl are ignored here, unlike Android, which uses
        /// historyUrl as the history entry.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) { Load(baseUrl ?? "about:blank", data, baseUrl, true); }

        // A link on the page is followed: the client may take the navigation over, else the page loads here.
        public void FollowLink(string url)
        {
            AndroidHost.Log("WebView", "link: " + url);
            if (!client.ShouldOverrideUrlLoading(this, new ResourceRequest(url))) Load(url, null, null, true);
        }

        void Load(string url, string data, string baseUrl, bool addToHistory)
        {
            Url = url;
            LoadedData = data;
            BaseUrl = baseUrl;
            if (addToHistory && (history.Count == 0 || history[history.Count - 1] != url)) history.Add(url);
            Progress = 0;
            AndroidHost.Log("WebView", "load " + url);
            AndroidHost.Enqueue(this, "load", () =>
            {
                if (Url != url) return;
                ClientError error = 0;
                var html = data ?? Fetch(url, out error);
                if (error != 0)
                    client.OnReceivedError(this, error, "net::ERR " + error, url);
                else
                    foreach (System.Text.RegularExpressions.Match m in ScriptSource.Matches(html ?? ""))
                    {
                        Uri page, script;
                        if (Uri.TryCreate(m.Groups[1].Value, UriKind.Absolute, out script) || Uri.TryCreate(url, UriKind.Absolute, out page) && Uri.TryCreate(page, m.Groups[1].Value, out script))
                            Intercept(script.ToString());
                    }
                Progress = 100;
                // Progress jumps straight to 100 here, with one callback; Android reports steps
                // along the way.
                chrome.OnProgressChanged(this, 100);
                client.OnPageFinished(this, url);
            }, 0);
        }

        // The page's text when the client serves it, or the host answers it (http, https, file); nothing is run.
        string Fetch(string url, out ClientError error)
        {
            error = 0;
            var served = Intercept(url);
            if (served != null) return served;
            var uri = Android.Net.Uri.Parse(url);
            try
            {
                // file URLs are read whatever Settings.AllowFileAccess says, unlike Android, which
                // refuses them when it is false.
                if (uri.Scheme == "file") return System.IO.File.ReadAllText(uri.Path);
                if (uri.Scheme != "http" && uri.Scheme != "https") return null;
                var connection = (Java.Net.HttpURLConnection)new Java.Net.URL(url).OpenConnection();
                var type = connection.ContentType ?? "";
                if (connection.ResponseCode >= 400 || !type.Contains("html")) return null;
                using (var reader = new StreamReader(connection.InputStream)) return reader.ReadToEnd();
            }
            catch (Java.Net.UnknownHostException) { error = ClientError.HostLookup; }
            catch (IOException) { error = uri.Scheme == "file" ? ClientError.FileNotFound : ClientError.Io; }
            return null;
        }

        string Intercept(string url)
        {
            var response = client.ShouldInterceptRequest(this, new ResourceRequest(url));
            if (response == null || response.Data == null) return null;
            servedResources.Add(url);
            AndroidHost.Log("WebView", "served by the app: " + url + " (" + response.MimeType + ")");
            using (var reader = new StreamReader(response.Data)) return reader.ReadToEnd();
        }

        public void Reload() { if (Url != null) Load(Url, LoadedData, BaseUrl, false); }
        public void StopLoading() { AndroidHost.RemoveMessages(this, "load"); Progress = 100; }
        public bool CanGoBack() { return history.Count > 1; }
        public void GoBack()
        {
            if (!CanGoBack()) return;
            // The page gone back from is removed here, so it cannot be reached again; Android
            // keeps it for going forward.
            history.RemoveAt(history.Count - 1);
            Load(history[history.Count - 1], null, null, false);
        }

        // There is no script engine: a script evaluates to null.
        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            AndroidHost.Log("WebView", "script: " + script);
            if (resultCallback != null) AndroidHost.Enqueue(this, script, () => resultCallback.OnReceiveValue(new Java.Lang.String("null")), 0);
        }
        public override string ToString() { return base.ToString() + (Url == null ? "" : " <" + Url + ">"); }
    }

    public sealed class MimeTypeMap : Java.Lang.Object
    {
        static readonly Dictionary<string, string> types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "pdf", "application/pdf" }, { "doc", "application/msword" }, { "docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { "xls", "application/vnd.ms-excel" }, { "xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { "ppt", "application/vnd.ms-powerpoint" }, { "pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation" },
            { "txt", "text/plain" }, { "html", "text/html" }, { "htm", "text/html" }, { "js", "application/javascript" }, { "css", "text/css" },
            { "png", "image/png" }, { "jpg", "image/jpeg" }, { "jpeg", "image/jpeg" }, { "gif", "image/gif" }, { "zip", "application/zip" },
            { "mp4", "video/mp4" }, { "mp3", "audio/mpeg" }, { "json", "application/json" }, { "xml", "text/xml" }, { "rtf", "application/rtf" },
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();
        public string GetMimeTypeFromExtension(string extension) { string t; return extension != null && types.TryGetValue(extension, out t) ? t : null; }
    }

}

namespace Android.Net.Http { internal static class NamespaceHolder { } }

namespace Android.Widget
{
    /// <summary>
    /// Children are placed at the top-left corner by the base layout here, unlike Android's
    /// AbsoluteLayout, which places each child at the x and y of its own layout params.
    /// </summary>
    public class AbsoluteLayout : Android.Views.ViewGroup
    {
        public AbsoluteLayout(Context context) : base(context) { }
        public AbsoluteLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
