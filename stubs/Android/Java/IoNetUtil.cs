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
    public class File : Java.Lang.Object
    {
        readonly string path;

        public File(string path) { this.path = path; }
        public File(string parent, string child) { path = System.IO.Path.Combine(parent, child); }
        public File(File parent, string child) : this(parent.path, child) { }

        public string Path { get { return path; } }
        public string AbsolutePath { get { return System.IO.Path.GetFullPath(path); } }
        public string CanonicalPath { get { return AbsolutePath; } }
        public File AbsoluteFile { get { return new File(AbsolutePath); } }
        public string Name { get { return System.IO.Path.GetFileName(path.TrimEnd('/')); } }
        public string Parent { get { return System.IO.Path.GetDirectoryName(AbsolutePath); } }
        public File ParentFile { get { var p = Parent; return p == null ? null : new File(p); } }
        public bool Exists() { return System.IO.File.Exists(path) || Directory.Exists(path); }
        public bool IsDirectory { get { return Directory.Exists(path); } }
        public bool IsFile { get { return System.IO.File.Exists(path); } }
        public long Length() { return System.IO.File.Exists(path) ? new FileInfo(path).Length : 0; }
        public long LastModified() { return Exists() ? new DateTimeOffset(System.IO.File.GetLastWriteTimeUtc(path)).ToUnixTimeMilliseconds() : 0; }
        public bool CanRead() { return Exists(); }
        public bool CanWrite() { return true; }
        public bool Mkdir() { if (Exists()) return false; Directory.CreateDirectory(path); return true; }
        public bool Mkdirs() { return Mkdir(); }
        public bool CreateNewFile() { if (Exists()) return false; System.IO.File.WriteAllBytes(path, new byte[0]); return true; }
        public bool Delete()
        {
            if (System.IO.File.Exists(path)) { System.IO.File.Delete(path); return true; }
            if (Directory.Exists(path) && !Directory.EnumerateFileSystemEntries(path).Any()) { Directory.Delete(path); return true; }
            return false;
        }
        public bool RenameTo(File dest) { try { System.IO.File.Move(path, dest.path); return true; } catch (IOException) { return false; } }
        public string[] List() { return IsDirectory ? Directory.GetFileSystemEntries(path).Select(System.IO.Path.GetFileName).ToArray() : null; }
        public File[] ListFiles() { return IsDirectory ? Directory.GetFileSystemEntries(path).Select(p => new File(p)).ToArray() : null; }
        public void DeleteOnExit() { }

        public static File CreateTempFile(string prefix, string suffix) { return CreateTempFile(prefix, suffix, null); }
        public static File CreateTempFile(string prefix, string suffix, File directory)
        {
            var dir = directory == null ? System.IO.Path.GetTempPath() : directory.path;
            var file = System.IO.Path.Combine(dir, prefix + Guid.NewGuid().ToString("N").Substring(0, 12) + (suffix ?? ".tmp"));
            System.IO.File.WriteAllBytes(file, new byte[0]);
            return new File(file);
        }

        public static readonly string Separator = "/";
        public override string ToString() { return path; }
        public override bool Equals(object obj) { var f = obj as File; return f != null && f.AbsolutePath == AbsolutePath; }
        public override int GetHashCode() { return AbsolutePath.GetHashCode(); }
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
        public IOException(string message, System.Exception inner) : base(message, inner) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException() { }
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
        public string Protocol { get { return uri.Scheme; } }
        public string Host { get { return uri.Host; } }
        public int Port { get { return uri.IsDefaultPort ? -1 : uri.Port; } }
        public string Path { get { return uri.AbsolutePath; } }
        public string Query { get { return uri.Query.Length == 0 ? null : uri.Query.Substring(1); } }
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
        public int ConnectTimeout { get; set; } = 15000;
        public int ReadTimeout { get; set; } = 30000;
        public bool DoInput { get; set; } = true;
        public bool DoOutput { get; set; }
        public bool UseCaches { get; set; }
        public virtual void Connect() { }
        public virtual int ContentLength { get { return -1; } }
        public virtual string ContentType { get { return null; } }
        public virtual Stream InputStream { get { return Stream.Null; } }
        public virtual void SetRequestProperty(string field, string newValue) { }
    }

    // Sends the request with HttpClient. When EVENTS_SERVER is set, the request goes to that address instead, keeping the
    // original host in the Host header so that the server stand-in can route by it.
    public class HttpURLConnection : URLConnection
    {
        public const int HttpOk = 200;
        public const int HttpNotFound = 404;
        static readonly HttpClient client = new HttpClient();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        HttpResponseMessage response;

        internal HttpURLConnection(System.Uri uri) : base(uri) { }

        public string RequestMethod { get; set; } = "GET";
        public bool InstanceFollowRedirects { get; set; } = true;
        public override void SetRequestProperty(string field, string newValue) { headers[field] = newValue; }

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
                response = client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult();
            }
            catch (HttpRequestException e)
            {
                throw new UnknownHostException(e.Message);
            }
        }

        public int ResponseCode { get { Connect(); return (int)response.StatusCode; } }
        public string ResponseMessage { get { Connect(); return response.ReasonPhrase; } }
        public override int ContentLength { get { Connect(); var l = response.Content.Headers.ContentLength; return l.HasValue ? (int)l.Value : -1; } }
        public override string ContentType { get { Connect(); return response.Content.Headers.ContentType == null ? null : response.Content.Headers.ContentType.ToString(); } }
        public override Stream InputStream
        {
            get
            {
                Connect();
                if ((int)response.StatusCode >= 400) throw new Java.IO.FileNotFoundException(Uri.ToString());
                return response.Content.ReadAsStreamAsync().GetAwaiter().GetResult();
            }
        }
        public Stream ErrorStream { get { Connect(); return (int)response.StatusCode >= 400 ? response.Content.ReadAsStreamAsync().GetAwaiter().GetResult() : null; } }
        public string GetHeaderField(string name)
        {
            Connect();
            IEnumerable<string> v;
            return response.Headers.TryGetValues(name, out v) || response.Content.Headers.TryGetValues(name, out v) ? v.FirstOrDefault() : null;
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
        public static UUID FromString(string name) { return new UUID(Guid.Parse(name)); }
        public override string ToString() { return value.ToString("D"); }
    }

    // The phone's locale is the process's culture, in Java's form ("en_US").
    public sealed class Locale : Java.Lang.Object
    {
        readonly CultureInfo culture;
        Locale(CultureInfo culture) { this.culture = culture; }
        public Locale(string language) : this(CultureInfo.GetCultureInfo(language)) { }
        public Locale(string language, string country) : this(CultureInfo.GetCultureInfo(language + "-" + country)) { }
        public static Locale Default { get { return new Locale(CultureInfo.CurrentCulture.Name.Length == 0 ? CultureInfo.GetCultureInfo("en-US") : CultureInfo.CurrentCulture); } }
        public static Locale Us { get { return new Locale(CultureInfo.GetCultureInfo("en-US")); } }
        public static Locale English { get { return new Locale(CultureInfo.GetCultureInfo("en")); } }
        public string Language { get { return culture.TwoLetterISOLanguageName; } }
        public string Country { get { var p = culture.Name.Split('-'); return p.Length > 1 ? p[1] : ""; } }
        public string DisplayLanguage { get { return culture.EnglishName; } }
        public string ISO3Language { get { return culture.ThreeLetterISOLanguageName; } }
        public override string ToString() { return Country.Length == 0 ? Language : Language + "_" + Country; }
    }

    // The phone's time zone is the process's local zone.
    public class TimeZone : Java.Lang.Object
    {
        readonly TimeZoneInfo zone;
        TimeZone(TimeZoneInfo zone) { this.zone = zone; }
        public static TimeZone Default { get { return new TimeZone(TimeZoneInfo.Local); } }
        public static TimeZone GetTimeZone(string id) { try { return new TimeZone(TimeZoneInfo.FindSystemTimeZoneById(id)); } catch (TimeZoneNotFoundException) { return new TimeZone(TimeZoneInfo.Utc); } }
        public string ID { get { return zone.Id; } }
        public string DisplayName { get { return zone.DisplayName; } }
        public int RawOffset { get { return (int)zone.BaseUtcOffset.TotalMilliseconds; } }
        public int GetOffset(long date) { return (int)zone.GetUtcOffset(DateTimeOffset.FromUnixTimeMilliseconds(date)).TotalMilliseconds; }
        public bool InDaylightTime(Date date) { return zone.IsDaylightSavingTime(DateTimeOffset.FromUnixTimeMilliseconds(date.Time)); }
    }

    public class Date : Java.Lang.Object
    {
        public Date() { Time = Android.App.AndroidHost.CurrentTimeMillis; }
        public Date(long milliseconds) { Time = milliseconds; }
        public long Time { get; set; }
    }

    // Java's String.format over .NET's: %s %d %f %x with positions (%1$s) and widths.
    public static class Formatter
    {
        public static string Format(string format, params object[] args)
        {
            int next = 0;
            return Regex.Replace(format ?? "", @"%(?:(\d+)\$)?([-#+ 0,(]*)(\d+)?(?:\.(\d+))?([a-zA-Z%])", m =>
            {
                var conv = m.Groups[5].Value;
                if (conv == "%") return "%";
                if (conv == "n") return "\n";
                var index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
                var arg = index < args.Length ? args[index] : null;
                string s;
                switch (conv)
                {
                    case "d": s = Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString(m.Groups[2].Value.Contains(",") ? "N0" : "D", CultureInfo.CurrentCulture); break;
                    case "f": s = Convert.ToDouble(arg, CultureInfo.InvariantCulture).ToString("F" + (m.Groups[4].Success ? m.Groups[4].Value : "6"), CultureInfo.CurrentCulture); break;
                    case "x": s = Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString("x"); break;
                    case "X": s = Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString("X"); break;
                    default: s = arg == null ? "null" : Convert.ToString(arg, CultureInfo.CurrentCulture); if (conv == "S") s = s.ToUpperInvariant(); break;
                }
                if (m.Groups[3].Success)
                {
                    var width = int.Parse(m.Groups[3].Value);
                    s = m.Groups[2].Value.Contains("-") ? s.PadRight(width) : s.PadLeft(width, m.Groups[2].Value.Contains("0") ? '0' : ' ');
                }
                return s;
            });
        }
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
        internal JSONObject(JsonObject node) { this.node = node; }

        internal JsonObject Node { get { return node; } }
        public int Length() { return node.Count; }
        public bool Has(string name) { return node.ContainsKey(name); }
        public bool IsNull(string name) { return !node.ContainsKey(name) || node[name] == null; }
        public IEnumerable<string> Keys() { return node.Select(kv => kv.Key).ToList(); }
        public JSONObject Remove(string name) { node.Remove(name); return this; }

        public JSONObject Put(string name, bool value) { node[name] = value; return this; }
        public JSONObject Put(string name, int value) { node[name] = value; return this; }
        public JSONObject Put(string name, long value) { node[name] = value; return this; }
        public JSONObject Put(string name, double value) { node[name] = value; return this; }
        public JSONObject Put(string name, string value) { node[name] = value; return this; }
        public JSONObject Put(string name, Java.Lang.Object value) { node[name] = JSONArray.ToNode(value); return this; }

        public string GetString(string name) { var v = Value(name); return v is JsonValue ? v.GetValue<object>().ToString() : v.ToJsonString(); }
        public int GetInt(string name) { return (int)GetDouble(name); }
        public long GetLong(string name) { return (long)GetDouble(name); }
        public double GetDouble(string name) { return double.Parse(GetString(name), CultureInfo.InvariantCulture); }
        public bool GetBoolean(string name) { return GetString(name) == "true" || GetString(name) == "True"; }
        public JSONObject GetJSONObject(string name) { var o = Value(name) as JsonObject; if (o == null) throw new JSONException("Value at " + name + " is not a JSONObject"); return new JSONObject(o); }
        public JSONArray GetJSONArray(string name) { var a = Value(name) as JsonArray; if (a == null) throw new JSONException("Value at " + name + " is not a JSONArray"); return new JSONArray(a); }
        public string OptString(string name) { return OptString(name, ""); }
        public string OptString(string name, string fallback) { return Has(name) && !IsNull(name) ? GetString(name) : fallback; }
        public int OptInt(string name, int fallback) { try { return Has(name) ? GetInt(name) : fallback; } catch (FormatException) { return fallback; } }
        public bool OptBoolean(string name, bool fallback) { return Has(name) ? GetBoolean(name) : fallback; }
        public JSONObject OptJSONObject(string name) { var o = Has(name) ? node[name] as JsonObject : null; return o == null ? null : new JSONObject(o); }
        public JSONArray OptJSONArray(string name) { var a = Has(name) ? node[name] as JsonArray : null; return a == null ? null : new JSONArray(a); }

        JsonNode Value(string name)
        {
            if (!node.ContainsKey(name) || node[name] == null) throw new JSONException("No value for " + name);
            return node[name];
        }

        public override string ToString() { return node.ToJsonString(); }
        public string ToString(int indentSpaces) { return node.ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = true }); }
    }

    public class JSONArray : Java.Lang.Object
    {
        readonly JsonArray node;

        public JSONArray() { node = new JsonArray(); }
        public JSONArray(string json)
        {
            try { node = JsonNode.Parse(json) as JsonArray; }
            catch (System.Text.Json.JsonException e) { throw new JSONException(e.Message); }
            if (node == null) throw new JSONException("Value is not a JSONArray");
        }
        public JSONArray(ICollection copyFrom) { node = new JsonArray(); foreach (var o in copyFrom) node.Add(ToNode(o)); }
        internal JSONArray(JsonArray node) { this.node = node; }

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

        public int Length() { return node.Count; }
        public JSONArray Put(Java.Lang.Object value) { node.Add(ToNode(value)); return this; }
        public JSONArray Put(string value) { node.Add(JsonValue.Create(value)); return this; }
        public JSONArray Put(int value) { node.Add(JsonValue.Create(value)); return this; }
        public JSONArray Put(bool value) { node.Add(JsonValue.Create(value)); return this; }
        public JSONObject GetJSONObject(int index) { var o = node[index] as JsonObject; if (o == null) throw new JSONException("Value at " + index + " is not a JSONObject"); return new JSONObject(o); }
        public JSONArray GetJSONArray(int index) { var a = node[index] as JsonArray; if (a == null) throw new JSONException("Value at " + index + " is not a JSONArray"); return new JSONArray(a); }
        public string GetString(int index) { var v = node[index]; return v is JsonValue ? v.GetValue<object>().ToString() : v == null ? "null" : v.ToJsonString(); }
        public int GetInt(int index) { return (int)double.Parse(GetString(index), CultureInfo.InvariantCulture); }
        public override string ToString() { return node.ToJsonString(); }
    }
}
