// Stand-in for Java.IO.File, Java.Net.URL/HttpURLConnection (over HttpClient; EVENTS_SERVER redirects every request to the local server stand-in), Java.Util and Org.Json (over Newtonsoft-free System.Text.Json nodes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Java.IO
{
    /// <summary>
    /// Lets the app's Java I/O, network and JSON calls run on .NET file paths, HttpClient and
    /// System.Text.Json nodes. A URL opens an HttpURLConnection that connects lazily on the first
    /// property read and then keeps that one response.
    /// </summary>
    public class File : Java.Lang.Object
    {
        readonly string path;

        public File(string path) { this.path = path; }
        public string AbsolutePath { get { return System.IO.Path.GetFullPath(path); } }

        public static File CreateTempFile(string prefix, string suffix) { return CreateTempFile(prefix, suffix, null); }
        /// <summary>
        /// Java rejects a prefix shorter than three characters with IllegalArgumentException. This
        /// stub takes any prefix, null included, and adds 12 hex digits of a new Guid.
        /// </summary>
        public static File CreateTempFile(string prefix, string suffix, File directory)
        {
            var dir = directory == null ? System.IO.Path.GetTempPath() : directory.path;
            var file = System.IO.Path.Combine(dir, prefix + Guid.NewGuid().ToString("N").Substring(0, 12) + (suffix ?? ".tmp"));
            System.IO.File.WriteAllBytes(file, new byte[0]);
            return new File(file);
        }
        public override string ToString() { return path; }
        public override bool Equals(object obj) { var f = obj as File; return f != null && f.AbsolutePath == AbsolutePath; }
        public override int GetHashCode() { return AbsolutePath.GetHashCode(); }
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}

namespace Java.Net
{
    public class URL : Java.Lang.Object
    {
        readonly System.Uri uri;
        public URL(string spec)
        {
            if (!System.Uri.TryCreate(spec, UriKind.Absolute, out uri)) throw new MalformedURLException("no protocol: " + spec);
        }
        /// <summary>
        /// Every absolute URI gets an HttpURLConnection, whatever its scheme. Java instead picks
        /// the connection class by protocol.
        /// </summary>
        public URLConnection OpenConnection() { return new HttpURLConnection(uri); }
        public override string ToString() { return uri.ToString(); }
    }

    public class MalformedURLException : Java.IO.IOException
    {
        public MalformedURLException(string message) : base(message) { }
    }

    public class URLConnection : Java.Lang.Object
    {
        protected readonly System.Uri Uri;
        protected URLConnection(System.Uri uri) { Uri = uri; }
        public virtual void Connect() { }
        public virtual int ContentLength { get { return -1; } }
        public virtual string ContentType { get { return null; } }
        public virtual Stream InputStream { get { return Stream.Null; } }
    }

    // Sends the request with HttpClient. When EVENTS_SERVER is set, the request goes to that address instead, keeping the
    // original host in the Host header so that the server stand-in can route by it. While the phone's network is off
    // (AndroidHost.SetOnline), it fails as for a host that doesn't resolve.
    public class HttpURLConnection : URLConnection
    {
        static readonly HttpClient client = new HttpClient();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        HttpResponseMessage response;

        internal HttpURLConnection(System.Uri uri) : base(uri) { }

        public string RequestMethod { get; set; } = "GET";

        public override void Connect()
        {
            if (response != null) return;
            var target = Uri;
            var server = Environment.GetEnvironmentVariable("EVENTS_SERVER");
            var request = new HttpRequestMessage(new HttpMethod(RequestMethod), target);
            if (!string.IsNullOrEmpty(server))
            {
                var s = new System.Uri(server);
                request.RequestUri = new UriBuilder(target) { Scheme = s.Scheme, Host = s.Host, Port = s.Port }.Uri;
                request.Headers.Host = target.IsDefaultPort ? target.Host : target.Authority;
            }
            foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
            try
            {
                bool offline;
                if (AppContext.TryGetSwitch(Android.App.AndroidHost.OfflineSwitch, out offline) && offline)
                    throw new HttpRequestException(HttpRequestError.NameResolutionError, "Name or service not known (" + target.Host + ":" + target.Port + ")");
                response = client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult();
            }
            catch (HttpRequestException e)
            {
                throw new UnknownHostException(e.Message);
            }
        }

        public int ResponseCode { get { Connect(); return (int)response.StatusCode; } }
        public override int ContentLength { get { Connect(); var l = response.Content.Headers.ContentLength; return l.HasValue ? (int)l.Value : -1; } }
        public override string ContentType { get { Connect(); return response.Content.Headers.ContentType == null ? null : response.Content.Headers.ContentType.ToString(); } }
        public override Stream InputStream
        {
            get
            {
                Connect();
                // Java throws FileNotFoundException only for 404 and 410, and a plain IOException
                // for other codes of 400 and above. Here every such code gives
                // FileNotFoundException.
                if ((int)response.StatusCode >= 400) throw new Java.IO.FileNotFoundException(Uri.ToString());
                return response.Content.ReadAsStreamAsync().GetAwaiter().GetResult();
            }
        }
        public void Disconnect() { if (response != null) response.Dispose(); }
        protected override void Dispose(bool disposing) { Disconnect(); base.Dispose(disposing); }
    }

    public class UnknownHostException : Java.IO.IOException
    {
        public UnknownHostException(string message) : base(message) { }
    }
}

namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid value;
        UUID(Guid value) { this.value = value; }
        public static UUID RandomUUID() { return new UUID(Guid.NewGuid()); }
        public override string ToString() { return value.ToString("D"); }
    }

    // The phone's locale is the process's culture, in Java's form ("en_US").
    public sealed class Locale : Java.Lang.Object
    {
        readonly CultureInfo culture;
        Locale(CultureInfo culture) { this.culture = culture; }
        public static Locale Default { get { return new Locale(CultureInfo.CurrentCulture.Name.Length == 0 ? CultureInfo.GetCultureInfo("en-US") : CultureInfo.CurrentCulture); } }
        public string Language { get { return culture.TwoLetterISOLanguageName; } }
        public string Country { get { var p = culture.Name.Split('-'); return p.Length > 1 ? p[1] : ""; } }
        public override string ToString() { return Country.Length == 0 ? Language : Language + "_" + Country; }
    }

    // The phone's time zone is the process's local zone.
    public class TimeZone : Java.Lang.Object
    {
        readonly TimeZoneInfo zone;
        TimeZone(TimeZoneInfo zone) { this.zone = zone; }
        public static TimeZone Default { get { return new TimeZone(TimeZoneInfo.Local); } }
        public int GetOffset(long date) { return (int)zone.GetUtcOffset(DateTimeOffset.FromUnixTimeMilliseconds(date)).TotalMilliseconds; }
    }

    public class Date : Java.Lang.Object
    {
        public Date() { Time = Android.App.AndroidHost.CurrentTimeMillis; }
        public long Time { get; set; }
    }
}

namespace Org.Json
{
    public class JSONException : Java.Lang.Exception
    {
        public JSONException(string message) : base(message) { }
    }

    public class JSONObject : Java.Lang.Object
    {
        readonly JsonObject node;

        public JSONObject() { node = new JsonObject(); }
        public JSONObject(string json)
        {
            try { node = JsonNode.Parse(json) as JsonObject; }
            catch (System.Text.Json.JsonException e) { throw new JSONException(e.Message); }
            if (node == null) throw new JSONException("Value is not a JSONObject");
        }
        public JSONObject Put(string name, int value) { node[name] = value; return this; }
        /// <summary>
        /// A null value is stored as a JSON null, whereas Android's put removes the name.
        /// </summary>
        public JSONObject Put(string name, string value) { node[name] = value; return this; }

        public override string ToString() { return node.ToJsonString(); }
    }

    public class JSONArray : Java.Lang.Object
    {
        readonly JsonArray node;
        public JSONArray(string json)
        {
            try { node = JsonNode.Parse(json) as JsonArray; }
            catch (System.Text.Json.JsonException e) { throw new JSONException(e.Message); }
            if (node == null) throw new JSONException("Value is not a JSONArray");
        }
        public JSONArray(ICollection copyFrom) { node = new JsonArray(); foreach (var o in copyFrom) node.Add(ToNode(o)); }

        internal static JsonNode ToNode(object value)
        {
            if (value == null) return null;
            if (value is JSONObject) return JsonNode.Parse(((JSONObject)value).ToString());
            if (value is JSONArray) return JsonNode.Parse(((JSONArray)value).ToString());
            if (value is string || value is Java.Lang.String) return JsonValue.Create(value.ToString());
            if (value is bool) return JsonValue.Create((bool)value);
            if (value is Java.Lang.Boolean) return JsonValue.Create((bool)(Java.Lang.Boolean)value);
            if (value is Java.Lang.Number) return JsonValue.Create(((Java.Lang.Number)value).DoubleValue());
            if (value is int || value is long || value is double || value is float) return JsonValue.Create(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            if (value is ICollection) return new JSONArray((ICollection)value).node.DeepClone();
            return JsonValue.Create(value.ToString());
        }
        public override string ToString() { return node.ToJsonString(); }
    }
}
