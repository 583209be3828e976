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
            // Android's Uri.Parse throws on a null string. Here null is kept as an empty URI.
            this.text = text ?? "";
            System.Uri.TryCreate(this.text, UriKind.Absolute, out parsed);
        }
        public static Uri Parse(string uriString) { return new Uri(uriString); }
        public static Uri FromFile(Java.IO.File file) { return new Uri("file://" + file.AbsolutePath); }
        public static Uri FromParts(string scheme, string ssp, string fragment)
        {
            return new Uri(scheme + ":" + (scheme == "file" || scheme == "http" || scheme == "https" ? ssp : System.Uri.EscapeDataString(ssp ?? "").Replace("%40", "@").Replace("%2B", "+")) + (fragment == null ? "" : "#" + fragment));
        }
        public static Uri WithAppendedPath(Uri baseUri, string pathSegment) { return new Uri(baseUri.text.TrimEnd('/') + "/" + System.Uri.EscapeDataString(pathSegment)); }
        public static string Decode(string s) { return System.Uri.UnescapeDataString(s ?? ""); }

        public string Scheme { get { var i = text.IndexOf(':'); return i <= 0 || text.Substring(0, i).Any(c => c == '/' || c == '?' || c == '#') ? null : text.Substring(0, i); } }
        public string Host { get { return parsed == null || string.IsNullOrEmpty(parsed.Host) ? null : parsed.Host; } }
        public string Path { get { return parsed == null ? (Scheme == null ? text.Split('?', '#')[0] : null) : Decode(parsed.AbsolutePath); } }

        public int DescribeContents() { return 0; }
        public void WriteToParcel(Parcel dest, ParcelableWriteFlags flags) { dest.WriteValue(this); }
        public override string ToString() { return text; }
        public override bool Equals(object obj) { var u = obj as Uri; return u != null && u.text == text; }
        public override int GetHashCode() { return text.GetHashCode(); }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected { get; internal set; }
    }

    // The stand-in phone is online unless the launcher says otherwise (AndroidHost.SetOnline).
    public class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
        internal static readonly ConnectivityManager Instance = new ConnectivityManager();
        public NetworkInfo ActiveNetworkInfo { get { bool offline; return AppContext.TryGetSwitch(AndroidHost.OfflineSwitch, out offline) && offline ? null : new NetworkInfo { IsConnected = true }; } }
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
        // The process-wide switch that the stand-ins' HTTP senders read: while it is on, they fail as with no network.
        public const string OfflineSwitch = "Events.PhoneOffline";

        // Switches the phone's network on or off and sends CONNECTIVITY_CHANGE, as the system would.
        public static void SetOnline(bool online)
        {
            AppContext.SetSwitch(OfflineSwitch, !online);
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
        IEditable Replace(int st, int en, string text);
    }

    internal sealed class Editable : Java.Lang.Object, IEditable
    {
        string text;
        public Editable(string text) { this.text = text ?? ""; }
        public int Length() { return text.Length; }
        public Java.Lang.ICharSequence SubSequenceFormatted(int start, int end) { return new Java.Lang.String(text.Substring(start, end - start)); }
        public IEditable Replace(int st, int en, string s) { text = text.Substring(0, st) + s + text.Substring(en); return this; }
        public IEnumerator<char> GetEnumerator() { return text.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public override string ToString() { return text; }
    }

    public class TextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Start, before and after are dropped here. The platform's event args also expose them as
        /// Start, BeforeCount and AfterCount.
        /// </summary>
        public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int before, int after) { Text = text; }
        public IEnumerable<char> Text { get; private set; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; private set; }
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        /// <summary>
        /// The limit is ignored, so no text is ever cut, unlike Android's length filter.
        /// </summary>
        public InputFilterLengthFilter(int max) { }
    }

    public static class TextUtils
    {
        public sealed class TruncateAt : Java.Lang.Object
        {
            TruncateAt() { }
            public static readonly TruncateAt End = new TruncateAt();
        }
    }

    public class TextPaint : Paint
    {
        public TextPaint() { }
    }

    public abstract class Layout : Java.Lang.Object
    {
        public enum Alignment { AlignNormal = 0 }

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
    }

    public class StaticLayout : Layout
    {
        public StaticLayout(string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad) : base(source, paint, width) { }
    }

    public static class Html
    {
        // The text of an HTML fragment: tags dropped (<br> and </p> as line breaks), entities decoded.
        public static ISpanned FromHtml(string source)
        {
            // Android treats line breaks in the HTML source as spaces. Here they stay in the text,
            // alongside the breaks added for <br> and </p>.
            var s = Regex.Replace(source ?? "", @"<\s*br\s*/?>|</\s*p\s*>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, "<[^>]*>", "");
            return new Spanned(System.Net.WebUtility.HtmlDecode(s));
        }


        sealed class Spanned : Java.Lang.Object, ISpanned
        {
            readonly string text;
            public Spanned(string text) { this.text = text; }
            public int Length() { return text.Length; }
            public Java.Lang.ICharSequence SubSequenceFormatted(int start, int end) { return new Java.Lang.String(text.Substring(start, end - start)); }
            public IEnumerator<char> GetEnumerator() { return text.GetEnumerator(); }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
            public override string ToString() { return text; }
        }
    }

}

namespace Android.Text.Format
{
    public class DateFormat : Java.Lang.Object
    {
        public static bool Is24HourFormat(Context context)
        {
            // Android reads the user's 24-hour setting; here the current culture decides. A short
            // time pattern of "h:mm tt" contains 't' and gives false, while "HH:mm" gives true.
            return !System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains("t");
        }
    }
}

namespace Android.Provider
{
    public enum PhoneDataKind { Work = 3 }
    public enum EmailDataKind { Other = 3 }

    public sealed class ContactsContract : Java.Lang.Object
    {

        public sealed class Profile : Java.Lang.Object
        {
            public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse("content://com.android.contacts/profile");
        }

        public sealed class Contacts : Java.Lang.Object
        {

            public sealed class Data : Java.Lang.Object
            {
                public const string ContentDirectory = "data";

                public static class InterfaceConsts
                {
                    public const string ContactId = "contact_id";
                    public const string DisplayNamePrimary = "display_name";
                    public const string IsPrimary = "is_primary";
                }
            }
        }

        public sealed class RawContacts : Java.Lang.Object
        {
            public const string ContentType = "vnd.android.cursor.dir/raw_contact";

            public static class InterfaceConsts
            {
                public const string ContactId = "contact_id";
            }
        }

        public sealed class Data : Java.Lang.Object
        {

            public static class InterfaceConsts
            {
                public const string Mimetype = "mimetype";
            }
        }

        public sealed class CommonDataKinds : Java.Lang.Object
        {
            public sealed class Website : Java.Lang.Object
            {
                public const string ContentItemType = "vnd.android.cursor.item/website";

                public static class InterfaceConsts
                {
                    public const string Data = "data1";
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
                public const string Data = "data";
            }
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

        /// <summary>
        /// Rows cannot be added in this stub, while Android's MatrixCursor has AddRow. So Count
        /// stays 0 and every move returns false.
        /// </summary>
        public MatrixCursor(string[] columnNames) { columns = columnNames; }

        public int Count { get { return rows.Count; } }
        public int Position { get { return position; } }
        public bool IsClosed { get; private set; }
        public string[] GetColumnNames() { return columns; }
        public int GetColumnIndex(string columnName) { return Array.IndexOf(columns, columnName); }
        public int GetColumnIndexOrThrow(string columnName) { var i = GetColumnIndex(columnName); if (i < 0) throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist"); return i; }
        /// <summary>
        /// Android throws CursorIndexOutOfBoundsException when the cursor is before the first or
        /// after the last row. Here such reads give null, or 0 from the number getters.
        /// </summary>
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
        /// <summary>
        /// No constructor sets WrappedCursor, so every member throws NullReferenceException.
        /// Android's CursorWrapper is built around a given cursor.
        /// </summary>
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
        public abstract void OnCreate(SQLiteDatabase db);
        public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);
        public virtual void OnOpen(SQLiteDatabase db) { }

        public SQLiteDatabase WritableDatabase
        {
            get
            {
                if (database != null && database.IsOpen) return database;
                var path = context.GetDatabasePath(name).AbsolutePath;
                // Android keeps the version in the database and calls OnUpgrade when it differs.
                // Here OnUpgrade is never called, and OnCreate runs only when the file was
                // missing, which is then created empty.
                var created = !File.Exists(path);
                if (created) File.WriteAllBytes(path, new byte[0]);
                database = new SQLiteDatabase(path);
                if (created) OnCreate(database);
                OnOpen(database);
                return database;
            }
        }
        public void Close() { if (database != null) database.Close(); }
    }
}

namespace Android.Accounts
{
    public class Account : Java.Lang.Object
    {
    }

    // The stand-in phone has no accounts.
    public class AccountManager : Java.Lang.Object
    {
        static readonly AccountManager instance = new AccountManager();
        public static AccountManager Get(Context context) { return instance; }
        public Account[] GetAccountsByType(string type) { return new Account[0]; }
    }
}

namespace Android.Telephony
{
}
