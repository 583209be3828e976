// Stand-in for smaller Android namespaces: Net (Uri, connectivity), Text, Provider (contacts contract names), Database, Accounts, Telephony.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;

namespace Android.Net
{
    // An immutable URI over System.Uri, keeping the text it was parsed from (as Android's does).
    public class Uri : Java.Lang.Object, IParcelable
    {
        readonly string text;
        readonly System.Uri parsed;

        Uri(string text)
        {
            this.text = text ?? "";
            System.Uri.TryCreate(this.text, UriKind.Absolute, out parsed);
        }

        public static readonly Uri Empty = new Uri("");
        public static Uri Parse(string uriString) { return new Uri(uriString); }
        public static Uri FromFile(Java.IO.File file) { return new Uri("file://" + file.AbsolutePath); }
        public static Uri FromParts(string scheme, string ssp, string fragment)
        {
            return new Uri(scheme + ":" + (scheme == "file" || scheme == "http" || scheme == "https" ? ssp : System.Uri.EscapeDataString(ssp ?? "").Replace("%40", "@").Replace("%2B", "+")) + (fragment == null ? "" : "#" + fragment));
        }
        public static Uri WithAppendedPath(Uri baseUri, string pathSegment) { return new Uri(baseUri.text.TrimEnd('/') + "/" + System.Uri.EscapeDataString(pathSegment)); }
        public static string Encode(string s) { return System.Uri.EscapeDataString(s ?? ""); }
        public static string Decode(string s) { return System.Uri.UnescapeDataString(s ?? ""); }

        public string Scheme { get { var i = text.IndexOf(':'); return i <= 0 || text.Substring(0, i).Any(c => c == '/' || c == '?' || c == '#') ? null : text.Substring(0, i); } }
        public string SchemeSpecificPart { get { var s = Scheme; return s == null ? text : Decode(text.Substring(s.Length + 1).Split('#')[0]); } }
        public string Host { get { return parsed == null || string.IsNullOrEmpty(parsed.Host) ? null : parsed.Host; } }
        public int Port { get { return parsed == null || parsed.IsDefaultPort ? -1 : parsed.Port; } }
        public string Authority { get { return parsed == null ? null : parsed.Authority; } }
        public string Path { get { return parsed == null ? (Scheme == null ? text.Split('?', '#')[0] : null) : Decode(parsed.AbsolutePath); } }
        public string EncodedPath { get { return parsed == null ? null : parsed.AbsolutePath; } }
        public string Query { get { return parsed == null || parsed.Query.Length == 0 ? null : Decode(parsed.Query.Substring(1)); } }
        public string EncodedQuery { get { return parsed == null || parsed.Query.Length == 0 ? null : parsed.Query.Substring(1); } }
        public string Fragment { get { return parsed == null || parsed.Fragment.Length == 0 ? null : Decode(parsed.Fragment.Substring(1)); } }
        public string LastPathSegment { get { var s = PathSegments; return s.Count == 0 ? null : s[s.Count - 1]; } }
        public IList<string> PathSegments { get { return (Path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList(); } }
        public bool IsAbsolute { get { return Scheme != null; } }
        public bool IsRelative { get { return Scheme == null; } }
        public bool IsHierarchical { get { return parsed != null; } }

        public string GetQueryParameter(string key)
        {
            var q = EncodedQuery;
            if (q == null) return null;
            foreach (var pair in q.Split('&'))
            {
                var kv = pair.Split(new[] { '=' }, 2);
                if (Decode(kv[0]) == key) return kv.Length > 1 ? Decode(kv[1].Replace('+', ' ')) : "";
            }
            return null;
        }

        public ICollection<string> QueryParameterNames { get { var q = EncodedQuery; return q == null ? new List<string>() : q.Split('&').Select(p => Decode(p.Split('=')[0])).Distinct().ToList(); } }

        public Builder BuildUpon() { return new Builder(text); }

        public int DescribeContents() { return 0; }
        public void WriteToParcel(Parcel dest, ParcelableWriteFlags flags) { dest.WriteValue(this); }
        public override string ToString() { return text; }
        public override bool Equals(object obj) { var u = obj as Uri; return u != null && u.text == text; }
        public override int GetHashCode() { return text.GetHashCode(); }

        public sealed class Builder : Java.Lang.Object
        {
            string text;
            public Builder() { text = ""; }
            internal Builder(string text) { this.text = text; }
            public Builder Scheme(string scheme) { text = scheme + "://" + text; return this; }
            public Builder Authority(string authority) { text = text + authority; return this; }
            public Builder AppendPath(string segment) { text = text.TrimEnd('/') + "/" + Encode(segment); return this; }
            public Builder AppendEncodedPath(string path) { text = text.TrimEnd('/') + "/" + path.TrimStart('/'); return this; }
            public Builder AppendQueryParameter(string key, string value) { text += (text.Contains("?") ? "&" : "?") + Encode(key) + "=" + Encode(value); return this; }
            public Uri Build() { return new Uri(text); }
        }
    }

    public enum ConnectivityType { Mobile = 0, Wifi = 1, Wimax = 6, Ethernet = 9, Bluetooth = 7 }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected { get; internal set; }
        public bool IsConnectedOrConnecting { get { return IsConnected; } }
        public bool IsAvailable { get { return IsConnected; } }
        public ConnectivityType Type { get { return ConnectivityType.Wifi; } }
        public string TypeName { get { return "WIFI"; } }
    }

    // The stand-in phone is online unless the launcher says otherwise (AndroidHost.SetOnline).
    public class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
        internal static readonly ConnectivityManager Instance = new ConnectivityManager();
        internal bool Online = true;
        public NetworkInfo ActiveNetworkInfo { get { return Online ? new NetworkInfo { IsConnected = true } : null; } }
        public NetworkInfo GetNetworkInfo(ConnectivityType type) { return new NetworkInfo { IsConnected = Online && type == ConnectivityType.Wifi }; }
        public NetworkInfo[] GetAllNetworkInfo() { return new[] { GetNetworkInfo(ConnectivityType.Wifi) }; }
        protected override void Dispose(bool disposing) { }
    }
}


namespace Android.Media { internal static class NamespaceHolder { } }
namespace Android.Renderscripts { internal static class NamespaceHolder { } }
namespace Android.Gestures { internal static class NamespaceHolder { } }
namespace Android.Text.Style { internal static class NamespaceHolder { } }
namespace Android.Widget.Animator { internal static class NamespaceHolder { } }

namespace Android.App
{
    public static partial class AndroidHost
    {
        // Switches the phone's network on or off and sends CONNECTIVITY_CHANGE, as the system would.
        public static void SetOnline(bool online)
        {
            Android.Net.ConnectivityManager.Instance.Online = online;
            SendSystemBroadcast(new Intent(Android.Net.ConnectivityManager.ConnectivityAction));
        }
    }
}

namespace Android.Text
{
    public interface ITextWatcher : IJavaObject
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);
        void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);
    }

    public interface ISpanned : Java.Lang.ICharSequence { }
    public interface ISpannable : ISpanned { }
    public interface INoCopySpan : IJavaObject { }
    public interface IInputFilter : IJavaObject { }

    public interface IEditable : ISpannable
    {
        IEditable Replace(int st, int en, Java.Lang.ICharSequence source, int start, int end);
        IEditable Replace(int st, int en, string text);
        void Clear();
    }

    internal sealed class Editable : Java.Lang.Object, IEditable
    {
        string text;
        public Editable(string text) { this.text = text ?? ""; }
        public int Length() { return text.Length; }
        public char CharAt(int index) { return text[index]; }
        public Java.Lang.ICharSequence SubSequenceFormatted(int start, int end) { return new Java.Lang.String(text.Substring(start, end - start)); }
        public IEditable Replace(int st, int en, Java.Lang.ICharSequence source, int start, int end) { return Replace(st, en, source.ToString().Substring(start, end - start)); }
        public IEditable Replace(int st, int en, string s) { text = text.Substring(0, st) + s + text.Substring(en); return this; }
        public void Clear() { text = ""; }
        public IEnumerator<char> GetEnumerator() { return text.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public override string ToString() { return text; }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public IEnumerable<char> Text { get; private set; }
        public int Start { get; private set; }
        public int BeforeCount { get; private set; }
        public int AfterCount { get; private set; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; private set; }
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }
        public int Max { get; private set; }
    }

    [Flags]
    public enum InputTypes { Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4, TextVariationEmailAddress = 32, TextVariationPassword = 128, TextFlagNoSuggestions = 524288, TextFlagMultiLine = 131072 }

    public class TextPaint : Paint
    {
        public TextPaint() { }
        public TextPaint(Paint p) : base(p) { }
        public float Density { get; set; } = 3;
    }

    public abstract class Layout : Java.Lang.Object
    {
        public enum Alignment { AlignNormal = 0, AlignOpposite = 1, AlignCenter = 2 }

        protected Layout(string text, TextPaint paint, int width)
        {
            Text = text ?? "";
            Paint = paint;
            Width = width;
        }

        public string Text { get; private set; }
        public TextPaint Paint { get; private set; }
        public int Width { get; private set; }

        // Lines wrap at the paint's plain character width.
        public int LineCount { get { return Text.Split('\n').Sum(l => Width <= 0 ? 1 : Math.Max(1, (int)Math.Ceiling(Paint.MeasureText(l) / Width))); } }
        public int Height { get { return (int)Math.Ceiling(LineCount * Paint.FontSpacing); } }
        public int GetLineTop(int line) { return (int)(line * Paint.FontSpacing); }
        public int GetLineBottom(int line) { return (int)((line + 1) * Paint.FontSpacing); }
        public float GetLineWidth(int line) { return Math.Min(Width, Paint.MeasureText(Text)); }
        public int GetEllipsisCount(int line) { return 0; }
        public static float GetDesiredWidth(string source, TextPaint paint) { return paint.MeasureText(source); }
    }

    public class StaticLayout : Layout
    {
        public StaticLayout(string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad) : base(source, paint, width) { }
        public StaticLayout(Java.Lang.ICharSequence source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad) : base(source == null ? null : source.ToString(), paint, width) { }
    }

    public static class TextUtils
    {
        public sealed class TruncateAt : Java.Lang.Object
        {
            readonly string name;
            TruncateAt(string name) { this.name = name; }
            public static readonly TruncateAt Start = new TruncateAt("start");
            public static readonly TruncateAt Middle = new TruncateAt("middle");
            public static readonly TruncateAt End = new TruncateAt("end");
            public static readonly TruncateAt Marquee = new TruncateAt("marquee");
            internal static TruncateAt ValueOf(string s) { return new[] { Start, Middle, End, Marquee }.FirstOrDefault(t => t.name == s); }
            public override string ToString() { return name.ToUpperInvariant(); }
        }

        public static bool IsEmpty(string s) { return string.IsNullOrEmpty(s); }
        public static bool IsEmpty(Java.Lang.ICharSequence s) { return s == null || s.Length() == 0; }
        public static string Join(string delimiter, IEnumerable<object> tokens) { return string.Join(delimiter, tokens); }
        public static string HtmlEncode(string s) { return System.Net.WebUtility.HtmlEncode(s); }
    }

    public static class Html
    {
        // The text of an HTML fragment: tags dropped (<br> and </p> as line breaks), entities decoded.
        public static ISpanned FromHtml(string source)
        {
            var s = Regex.Replace(source ?? "", @"<\s*br\s*/?>|</\s*p\s*>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, "<[^>]*>", "");
            return new Spanned(System.Net.WebUtility.HtmlDecode(s));
        }


        sealed class Spanned : Java.Lang.Object, ISpanned
        {
            readonly string text;
            public Spanned(string text) { this.text = text; }
            public int Length() { return text.Length; }
            public char CharAt(int index) { return text[index]; }
            public Java.Lang.ICharSequence SubSequenceFormatted(int start, int end) { return new Java.Lang.String(text.Substring(start, end - start)); }
            public IEnumerator<char> GetEnumerator() { return text.GetEnumerator(); }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
            public override string ToString() { return text; }
        }
    }

}

namespace Android.Text.Util
{
    [Flags]
    public enum MatchOptions { WebUrls = 1, EmailAddresses = 2, PhoneNumbers = 4, MapAddresses = 8, All = 15 }
}

namespace Android.Text.Method
{
    public interface IMovementMethod : IJavaObject { }
    public interface ITransformationMethod : IJavaObject { }

}

namespace Android.Text.Format
{
    public class DateFormat : Java.Lang.Object
    {
        public static bool Is24HourFormat(Context context)
        {
            return !System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains("t");
        }
    }
}

namespace Android.Provider
{
    public enum PhoneDataKind { Custom = 0, Home = 1, Mobile = 2, Work = 3, Other = 7 }
    public enum EmailDataKind { Custom = 0, Home = 1, Work = 2, Other = 3, Mobile = 4 }

    public sealed class ContactsContract : Java.Lang.Object
    {
        public const string Authority = "com.android.contacts";
        public static readonly Android.Net.Uri AuthorityUri = Android.Net.Uri.Parse("content://com.android.contacts");

        public sealed class Profile : Java.Lang.Object
        {
            public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse("content://com.android.contacts/profile");
        }

        public sealed class Contacts : Java.Lang.Object
        {
            public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse("content://com.android.contacts/contacts");

            public sealed class Data : Java.Lang.Object
            {
                public const string ContentDirectory = "data";

                public static class InterfaceConsts
                {
                    public const string ContactId = "contact_id";
                    public const string DisplayNamePrimary = "display_name";
                    public const string IsPrimary = "is_primary";
                    public const string Mimetype = "mimetype";
                    public const string Data1 = "data1";
                }
            }
        }

        public sealed class RawContacts : Java.Lang.Object
        {
            public const string ContentType = "vnd.android.cursor.dir/raw_contact";
            public const string ContentItemType = "vnd.android.cursor.item/raw_contact";

            public static class InterfaceConsts
            {
                public const string ContactId = "contact_id";
                public const string AccountName = "account_name";
                public const string AccountType = "account_type";
            }
        }

        public sealed class Data : Java.Lang.Object
        {
            public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse("content://com.android.contacts/data");

            public static class InterfaceConsts
            {
                public const string Mimetype = "mimetype";
                public const string Data1 = "data1";
                public const string Data = "data1";
                public const string RawContactId = "raw_contact_id";
            }
        }

        public sealed class CommonDataKinds : Java.Lang.Object
        {
            public sealed class Website : Java.Lang.Object
            {
                public const string ContentItemType = "vnd.android.cursor.item/website";
                public const string Url = "data1";

                public static class InterfaceConsts
                {
                    public const string Data = "data1";
                    public const string Type = "data2";
                    public const string Label = "data3";
                }
            }
        }

        public sealed class Intents : Java.Lang.Object
        {
            public sealed class Insert : Java.Lang.Object
            {
                public const string Name = "name";
                public const string Phone = "phone";
                public const string PhoneType = "phone_type";
                public const string Email = "email";
                public const string EmailType = "email_type";
                public const string EmailIsprimary = "email_isprimary";
                public const string Company = "company";
                public const string JobTitle = "job_title";
                public const string Notes = "notes";
                public const string Data = "data";
            }
        }
    }

    public static class Settings
    {
        public const string ActionWirelessSettings = "android.settings.WIRELESS_SETTINGS";
        public const string ActionSettings = "android.settings.SETTINGS";

        public static class Secure
        {
            public const string AndroidId = "android_id";
            public static string GetString(ContentResolver resolver, string name) { return name == AndroidId ? "0123456789abcdef" : null; }
        }
    }

    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
        public virtual void OnInvalidated() { }
    }

    public interface ICursor : IJavaObject
    {
        int Count { get; }
        int Position { get; }
        string[] GetColumnNames();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
        double GetDouble(int columnIndex);
        bool IsNull(int columnIndex);
        bool MoveToFirst();
        bool MoveToNext();
        bool MoveToPosition(int position);
        void Close();
        bool IsClosed { get; }
    }

    // A cursor over rows held in memory.
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows = new List<object[]>();
        int position = -1;

        public MatrixCursor(string[] columnNames) { columns = columnNames; }
        public void AddRow(object[] columnValues) { rows.Add(columnValues); }

        public int Count { get { return rows.Count; } }
        public int Position { get { return position; } }
        public bool IsClosed { get; private set; }
        public string[] GetColumnNames() { return columns; }
        public int GetColumnIndex(string columnName) { return Array.IndexOf(columns, columnName); }
        public int GetColumnIndexOrThrow(string columnName) { var i = GetColumnIndex(columnName); if (i < 0) throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist"); return i; }
        object Value(int i) { return position < 0 || position >= rows.Count ? null : rows[position][i]; }
        public string GetString(int columnIndex) { var v = Value(columnIndex); return v == null ? null : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture); }
        public int GetInt(int columnIndex) { return Convert.ToInt32(Value(columnIndex) ?? 0); }
        public long GetLong(int columnIndex) { return Convert.ToInt64(Value(columnIndex) ?? 0); }
        public double GetDouble(int columnIndex) { return Convert.ToDouble(Value(columnIndex) ?? 0); }
        public bool IsNull(int columnIndex) { return Value(columnIndex) == null; }
        public bool MoveToFirst() { return MoveToPosition(0); }
        public bool MoveToNext() { return MoveToPosition(position + 1); }
        public bool MoveToPosition(int p) { position = Math.Max(-1, Math.Min(p, rows.Count)); return position >= 0 && position < rows.Count; }
        public void Close() { IsClosed = true; }
    }

    public class CursorWrapper : Java.Lang.Object, ICursor
    {
        public CursorWrapper(ICursor cursor) { WrappedCursor = cursor; }
        public ICursor WrappedCursor { get; private set; }
        public int Count { get { return WrappedCursor.Count; } }
        public int Position { get { return WrappedCursor.Position; } }
        public bool IsClosed { get { return WrappedCursor.IsClosed; } }
        public string[] GetColumnNames() { return WrappedCursor.GetColumnNames(); }
        public int GetColumnIndex(string columnName) { return WrappedCursor.GetColumnIndex(columnName); }
        public int GetColumnIndexOrThrow(string columnName) { return WrappedCursor.GetColumnIndexOrThrow(columnName); }
        public string GetString(int columnIndex) { return WrappedCursor.GetString(columnIndex); }
        public int GetInt(int columnIndex) { return WrappedCursor.GetInt(columnIndex); }
        public long GetLong(int columnIndex) { return WrappedCursor.GetLong(columnIndex); }
        public double GetDouble(int columnIndex) { return WrappedCursor.GetDouble(columnIndex); }
        public bool IsNull(int columnIndex) { return WrappedCursor.IsNull(columnIndex); }
        public bool MoveToFirst() { return WrappedCursor.MoveToFirst(); }
        public bool MoveToNext() { return WrappedCursor.MoveToNext(); }
        public bool MoveToPosition(int position) { return WrappedCursor.MoveToPosition(position); }
        public void Close() { WrappedCursor.Close(); }
    }
}

namespace Android.Database.Sqlite
{
    // Android's own SQLite is not stood in for: a database is its file under the app's databases folder, created on first open.
    public sealed class SQLiteDatabase : Java.Lang.Object
    {
        internal SQLiteDatabase(string path) { Path = path; }
        public string Path { get; private set; }
        public bool IsOpen { get; private set; } = true;
        public void Close() { IsOpen = false; }
    }

    public interface ISQLiteDatabaseCursorFactory : IJavaObject { }

    public abstract class SQLiteOpenHelper : Java.Lang.Object
    {
        readonly Context context;
        readonly string name;
        SQLiteDatabase database;

        protected SQLiteOpenHelper(Context context, string name, ISQLiteDatabaseCursorFactory factory, int version)
        {
            this.context = context;
            this.name = name;
            Version = version;
        }

        public int Version { get; private set; }
        public string DatabaseName { get { return name; } }
        public abstract void OnCreate(SQLiteDatabase db);
        public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);
        public virtual void OnOpen(SQLiteDatabase db) { }

        public SQLiteDatabase WritableDatabase
        {
            get
            {
                if (database != null && database.IsOpen) return database;
                var path = context.GetDatabasePath(name).AbsolutePath;
                var created = !File.Exists(path);
                if (created) File.WriteAllBytes(path, new byte[0]);
                database = new SQLiteDatabase(path);
                if (created) OnCreate(database);
                OnOpen(database);
                return database;
            }
        }

        public SQLiteDatabase ReadableDatabase { get { return WritableDatabase; } }
        public void Close() { if (database != null) database.Close(); }
    }
}

namespace Android.Accounts
{
    public class Account : Java.Lang.Object
    {
        public Account(string name, string type) { Name = name; Type = type; }
        public string Name { get; private set; }
        public string Type { get; private set; }
    }

    // The stand-in phone has no accounts.
    public class AccountManager : Java.Lang.Object
    {
        static readonly AccountManager instance = new AccountManager();
        public static AccountManager Get(Context context) { return instance; }
        public Account[] GetAccountsByType(string type) { return new Account[0]; }
        public Account[] GetAccounts() { return new Account[0]; }
    }
}

namespace Android.Telephony
{
}
