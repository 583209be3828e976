// Stand-in for Android.Content.Context/ContextWrapper: every context is served by the one host (AndroidHost): folders under one data folder, preferences, resources, system services, activities, services and broadcasts.
using System;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string AlarmService = "alarm";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";

        protected Context() { }
        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual Context ApplicationContext { get { return AndroidHost.Application ?? this; } }
        public virtual Resources Resources { get { return Resources.Instance; } }
        public virtual AssetManager Assets { get { return AssetManager.Instance; } }
        public virtual PackageManager PackageManager { get { return PackageManager.Instance; } }
        public virtual string PackageName { get { return AndroidHost.PackageName; } }
        public virtual Resources.Theme Theme { get { return Resources.Theme.Default; } }
        public virtual Looper MainLooper { get { return Looper.MainLooper; } }
        public virtual ContentResolver ContentResolver { get { return ContentResolver.Instance; } }

        public virtual Java.IO.File FilesDir { get { return new Java.IO.File(AndroidHost.DataPath("files")); } }
        public virtual Java.IO.File CacheDir { get { return new Java.IO.File(AndroidHost.DataPath("cache")); } }
        public virtual Java.IO.File ExternalCacheDir { get { return new Java.IO.File(AndroidHost.DataPath("external", "cache")); } }
        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            return new Java.IO.File(type == null ? AndroidHost.DataPath("external", "files") : AndroidHost.DataPath("external", "files", type));
        }
        public virtual Java.IO.File GetDatabasePath(string name)
        {
            AndroidHost.DataPath("databases");
            return new Java.IO.File(Path.IsPathRooted(name) ? name : Path.Combine(AndroidHost.DataPath("databases"), name));
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) { return SharedPreferences.Get(name); }

        public virtual Java.Lang.Object GetSystemService(string name) { return AndroidHost.GetSystemService(name); }
        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) { return Theme.ObtainStyledAttributes(set, attrs, 0, 0); }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { return AndroidHost.RegisterReceiver(receiver, filter); }
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) { AndroidHost.UnregisterReceiver(receiver); }
        /// <summary>
        /// The receiver permission is ignored here; Android only delivers the broadcast to
        /// receivers that hold it.
        /// </summary>
        public virtual void SendBroadcast(Intent intent) { AndroidHost.SendBroadcast(this, intent, false); }
        public virtual void SendOrderedBroadcast(Intent intent, string receiverPermission) { AndroidHost.SendBroadcast(this, intent, true); }

        /// <summary>
        /// No flag check here; on Android, starting an activity from a context that is not an
        /// activity without the new-task flag throws.
        /// </summary>
        public virtual void StartActivity(Intent intent) { AndroidHost.StartActivity(this, intent, -1, null); }
        public virtual ComponentName StartService(Intent service) { return AndroidHost.StartService(this, service); }
    }

    public class ContextWrapper : Context
    {
        Context baseContext;

        public ContextWrapper(Context @base) { baseContext = @base; }
        protected ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Context BaseContext { get { return baseContext ?? this; } }
        internal void Attach(Context @base) { baseContext = @base; }
    }

    public sealed class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            // Every query gives an empty cursor with the requested columns, whatever the uri,
            // selection or sort; Android asks the matching content provider, which may return rows
            // or null.
            return new Android.Database.MatrixCursor(projection ?? new string[0]);
        }
        /// <summary>
        /// The uri's path is opened as a local file whatever its scheme; Android resolves content
        /// uris through their provider.
        /// </summary>
        public Stream OpenInputStream(Android.Net.Uri uri) { return File.OpenRead(uri.Path); }
    }

    public sealed class ContentValues : Java.Lang.Object, IParcelable
    {
        readonly System.Collections.Generic.Dictionary<string, object> values = new System.Collections.Generic.Dictionary<string, object>();
        public void Put(string key, string value) { values[key] = value; }
        public void Put(string key, int value) { values[key] = value; }
        public int DescribeContents() { return 0; }
        public void WriteToParcel(Parcel dest, ParcelableWriteFlags flags) { dest.WriteValue(this); }
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string package, string className) { PackageName = package; ClassName = className; }
        /// <summary>
        /// ClassName is the .NET full name of the type here; Xamarin.Android uses the generated
        /// Java class name of the type.
        /// </summary>
        public ComponentName(Context context, Type type) : this(context == null ? AndroidHost.PackageName : context.PackageName, type.FullName) { Type = type; }
        public string PackageName { get; private set; }
        public string ClassName { get; private set; }
        internal Type Type { get; set; }
        public string FlattenToString() { return PackageName + "/" + ClassName; }
        public override string ToString() { return "ComponentInfo{" + FlattenToString() + "}"; }
    }

    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnCancelListener : IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnDismissListener : IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; private set; }
    }

    public static class DialogInterface
    {
        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;
    }

    public abstract class Loader : Java.Lang.Object
    {
        protected Loader(Context context) { Context = context; }
        public Context Context { get; private set; }
        public int Id { get; internal set; }
    }

    // Loads a cursor from the content resolver in the background and hands it back on the main looper.
    public class CursorLoader : Loader
    {
        public CursorLoader(Context context, Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) : base(context)
        {
            Uri = uri; Projection = projection; Selection = selection; SelectionArgs = selectionArgs; SortOrder = sortOrder;
        }
        public Android.Net.Uri Uri { get; set; }
        public string[] Projection { get; set; }
        public string Selection { get; set; }
        public string[] SelectionArgs { get; set; }
        public string SortOrder { get; set; }
        public virtual Android.Database.ICursor LoadInBackground()
        {
            return Context.ContentResolver.Query(Uri, Projection, Selection, SelectionArgs, SortOrder);
        }
    }
}
