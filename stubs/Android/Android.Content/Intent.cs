// Stand-in for Android.Content.Intent, IntentFilter, BroadcastReceiver and the intent flags: real state (action, data, type, categories, flags, extras, component); delivery is the host's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000, SingleTop = 0x20000000, NewTask = 0x10000000, ClearTop = 0x04000000, ReorderToFront = 0x00020000,
        ClearTask = 0x00008000,
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionInsert = "android.intent.action.INSERT";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionTimeSet = "android.intent.action.TIME_SET";
        public const string ActionTimezoneChanged = "android.intent.action.TIMEZONE_CHANGED";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        Bundle extras;
        readonly List<string> categories = new List<string>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); }
        public Intent(Intent o)
        {
            Action = o.Action; Data = o.Data; Type = o.Type; Flags = o.Flags; Component = o.Component; Package = o.Package;
            categories.AddRange(o.categories);
            if (o.extras != null) extras = new Bundle(o.extras);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string DataString { get { return Data == null ? null : Data.ToString(); } }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public ComponentName Component { get; set; }
        public string Package { get; set; }
        public ICollection<string> Categories { get { return categories.Count == 0 ? null : categories.ToList(); } }
        public Bundle Extras { get { return extras == null ? null : new Bundle(extras); } }
        Bundle WritableExtras { get { return extras ?? (extras = new Bundle()); } }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }
        public Intent SetType(string type) { Type = type; Data = null; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { if (!categories.Contains(category)) categories.Add(category); return this; }
        public bool HasCategory(string category) { return categories.Contains(category); }
        public Intent SetPackage(string package) { Package = package; return this; }
        public Intent SetComponent(ComponentName component) { Component = component; return this; }
        public Intent SetClass(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); return this; }

        public Intent PutExtra(string name, string value) { WritableExtras.PutString(name, value); return this; }
        public Intent PutExtra(string name, int value) { WritableExtras.PutInt(name, value); return this; }
        public Intent PutExtra(string name, bool value) { WritableExtras.PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { WritableExtras.PutBundle(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { WritableExtras.PutParcelable(name, value); return this; }
        public Intent PutExtras(Bundle extras) { if (extras != null) WritableExtras.PutAll(extras); return this; }
        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) { WritableExtras.PutParcelableArrayList(name, value); return this; }

        public string GetStringExtra(string name) { return extras == null ? null : extras.GetString(name); }
        public int GetIntExtra(string name, int defaultValue) { return extras == null ? defaultValue : extras.GetInt(name, defaultValue); }
        public bool GetBooleanExtra(string name, bool defaultValue) { return extras == null ? defaultValue : extras.GetBoolean(name, defaultValue); }
        public Bundle GetBundleExtra(string name) { return extras == null ? null : extras.GetBundle(name); }
        public Java.Lang.Object GetParcelableExtra(string name) { return extras == null ? null : extras.GetParcelable(name); }

        /// <summary>
        /// The PackageManager argument is ignored here, and the host resolves the intent; Android
        /// resolves it through the package manager it is given.
        /// </summary>
        public ComponentName ResolveActivity(Android.Content.PM.PackageManager pm) { return AndroidHost.ResolveActivity(this); }

        public bool FilterEquals(Intent other)
        {
            // Package is not compared here, and the component is compared only by class name;
            // Android's FilterEquals also compares the package and the component's package.
            return other != null && Action == other.Action && DataString == other.DataString && Type == other.Type
                && (Component == null ? null : Component.ClassName) == (other.Component == null ? null : other.Component.ClassName)
                && categories.OrderBy(c => c).SequenceEqual(other.categories.OrderBy(c => c));
        }

        public int DescribeContents() { return 0; }
        public void WriteToParcel(Parcel dest, ParcelableWriteFlags flags) { dest.WriteValue(this); }

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (categories.Count > 0) parts.Add("cat=[" + string.Join(",", categories) + "]");
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (Flags != 0) parts.Add("flg=0x" + ((int)Flags).ToString("x"));
            if (Component != null) parts.Add("cmp=" + Component.FlattenToString());
            if (extras != null && !extras.IsEmpty) parts.Add("(has extras)");
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    public class IntentFilter : Java.Lang.Object
    {

        readonly List<string> actions = new List<string>();
        readonly List<string> categories = new List<string>();
        readonly List<string> schemes = new List<string>();
        readonly List<string> hosts = new List<string>();
        readonly List<string> pathPrefixes = new List<string>();
        readonly List<string> pathPatterns = new List<string>();

        public IntentFilter() { }
        public IntentFilter(string action) { AddAction(action); }

        public int Priority { get; set; }
        /// <summary>
        /// A null action is skipped here, whereas Android's AddAction throws on null.
        /// </summary>
        public void AddAction(string action) { if (action != null && !actions.Contains(action)) actions.Add(action); }
        public void AddCategory(string category) { if (!categories.Contains(category)) categories.Add(category); }

        internal static IntentFilter FromAttribute(IntentFilterAttribute a)
        {
            var f = new IntentFilter { Priority = a.Priority };
            foreach (var action in a.Actions ?? new string[0]) f.AddAction(action);
            foreach (var c in a.Categories ?? new string[0]) f.AddCategory(c);
            if (a.DataScheme != null) f.schemes.Add(a.DataScheme);
            if (a.DataHost != null) f.hosts.Add(a.DataHost);
            if (a.DataPathPrefix != null) f.pathPrefixes.Add(a.DataPathPrefix);
            if (a.DataPathPattern != null) f.pathPatterns.Add(a.DataPathPattern);
            return f;
        }

        // Android's rules: the action must be listed, every category of the intent must be listed, and data must fit the filter's scheme, host and path.
        public bool Matches(Intent intent)
        {
            // Here an intent without an action passes only a filter that lists no actions; on
            // Android it passes any filter that lists at least one action.
            if (intent.Action == null ? actions.Count == 0 : !actions.Contains(intent.Action))
                return false;
            var cats = intent.Categories ?? new string[0];
            if (cats.Any(c => !categories.Contains(c)))
                return false;
            var data = intent.Data;
            // Filters here hold no MIME types. With no schemes, an intent passes if it has no data
            // or if it has a type. On Android, a filter without data or types passes only an
            // intent that has neither.
            if (schemes.Count == 0)
                return data == null || intent.Type != null;
            // Schemes and hosts are compared ignoring case here; Android compares both
            // case-sensitively.
            if (data == null || !schemes.Any(s => string.Equals(Res.Resources.Instance.ResolveReference(s), data.Scheme, StringComparison.OrdinalIgnoreCase)))
                return false;
            if (hosts.Count > 0 && !hosts.Any(h => string.Equals(h, data.Host, StringComparison.OrdinalIgnoreCase)))
                return false;
            var path = data.Path ?? "";
            // Paths are checked here even when the filter names no host; Android checks path rules
            // only inside a matching host.
            if (pathPrefixes.Count > 0 || pathPatterns.Count > 0)
                return pathPrefixes.Any(p => path.StartsWith(Res.Resources.Instance.ResolveReference(p))) || pathPatterns.Any(p => PatternMatches(Res.Resources.Instance.ResolveReference(p), path));
            return true;
        }

        // Android's simple glob: '.' is any character, 'x*' any count of x, '\' escapes.
        static bool PatternMatches(string pattern, string path)
        {
            var rx = new System.Text.StringBuilder("^");
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                if (c == '\\' && i + 1 < pattern.Length) rx.Append(Regex.Escape(pattern[++i].ToString()));
                else if (c == '.') rx.Append('.');
                else if (c == '*') rx.Append('*');
                else rx.Append(Regex.Escape(c.ToString()));
            }
            return Regex.IsMatch(path, rx.Append('$').ToString());
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }

        public abstract void OnReceive(Context context, Intent intent);

        internal AndroidHost.BroadcastRecord Pending { get; set; }
        /// <summary>
        /// Without a pending broadcast this does nothing here, whereas Android throws
        /// IllegalStateException.
        /// </summary>
        public void InvokeAbortBroadcast() { if (Pending != null && Pending.Ordered) Pending.Aborted = true; }
    }
}
