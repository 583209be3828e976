// The Android host stand-in's runtime core: the app, the main looper and its virtual clock, the activity stack, services,
// broadcasts, and what the user would see (notifications, toasts, dialogs, intents handed to other apps). The launcher drives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public static partial class AndroidHost
    {
        // ---- the app -------------------------------------------------------------------------------------------

        static Assembly appAssembly;
        static string appDirectory, dataDirectory;

        // The app's assembly (its [Application], activities, receivers, services and Resource class). Set by the launcher;
        // otherwise the loaded assembly that has a Resource class with nested Id/Layout classes.
        public static Assembly AppAssembly
        {
            get
            {
                if (appAssembly == null)
                    appAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a =>
                    {
                        try { return !a.IsDynamic && a.GetTypes().Any(t => t.Name == "Resource" && t.GetNestedType("Layout") != null && t.Namespace != "Android"); }
                        catch (Exception) { return false; }
                    });
                return appAssembly;
            }
            set
            {
                appAssembly = value;
                appDirectory = null;
                manifest = null;
                AppResources.Reset();
            }
        }

        // Where the app's Assets, Resources and AndroidManifest.xml are: beside its assembly.
        public static string AppDirectory
        {
            get
            {
                if (appDirectory == null)
                {
                    var a = AppAssembly;
                    appDirectory = a != null && !string.IsNullOrEmpty(a.Location) ? Path.GetDirectoryName(a.Location) : AppContext.BaseDirectory;
                }
                return appDirectory;
            }
            set { appDirectory = value; AppResources.Reset(); }
        }

        // The app's data folder: ANDROID_DATA_DIR, else a folder under the temp folder.
        public static string DataDirectory
        {
            get
            {
                return dataDirectory ?? (dataDirectory = System.Environment.GetEnvironmentVariable("ANDROID_DATA_DIR")
                    ?? Path.Combine(Path.GetTempPath(), "events-android-data"));
            }
            set { dataDirectory = value; SharedPreferences.Reset(); }
        }

        internal static string DataPath(params string[] parts)
        {
            var path = Path.Combine(new[] { DataDirectory }.Concat(parts).ToArray());
            Directory.CreateDirectory(path);
            return path;
        }

        static XElement manifest;
        static XElement Manifest
        {
            get
            {
                if (manifest == null)
                {
                    var file = Path.Combine(AppDirectory, "AndroidManifest.xml");
                    manifest = File.Exists(file) ? XDocument.Load(file).Root : new XElement("manifest");
                }
                return manifest;
            }
        }

        static readonly XNamespace android = Android.Util.Namespaces.Android;
        public static string PackageName { get { return (string)Manifest.Attribute("package") ?? (AppAssembly == null ? "app" : AppAssembly.GetName().Name.ToLowerInvariant()); } }
        public static int VersionCode { get { int v; return int.TryParse((string)Manifest.Attribute(android + "versionCode"), out v) ? v : 1; } }
        public static string VersionName { get { return (string)Manifest.Attribute(android + "versionName") ?? "1.0"; } }
        internal static string ApplicationLabel
        {
            get
            {
                var app = Manifest.Element("application");
                var label = app == null ? null : (string)app.Attribute(android + "label");
                if (label == null && ApplicationType != null)
                {
                    var a = ApplicationType.GetCustomAttribute<ApplicationAttribute>();
                    label = a == null ? null : a.Label;
                }
                return label == null ? PackageName : AppResources.Resolve(label);
            }
        }

        static IEnumerable<Type> AppTypes
        {
            get
            {
                if (AppAssembly == null) return new Type[0];
                try { return AppAssembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
            }
        }

        static Type ApplicationType { get { return AppTypes.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.IsDefined(typeof(ApplicationAttribute), false)); } }

        // The activity marked MainLauncher = true.
        public static Type LauncherActivity
        {
            get
            {
                return AppTypes.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract
                    && t.GetCustomAttributes<ActivityAttribute>(false).Any(a => a.MainLauncher));
            }
        }

        public static Application Application { get; private set; }

        // Starts the app as the phone does: the [Application] class (or a plain Application) and its OnCreate, on this thread,
        // which becomes the main thread.
        public static Application StartApplication()
        {
            mainThread = Thread.CurrentThread;
            if (Application != null) return Application;
            var t = ApplicationType;
            Application app;
            if (t == null) app = new Application();
            else
            {
                var ctor = t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(IntPtr), typeof(Android.Runtime.JniHandleOwnership) }, null);
                app = (Application)(ctor != null
                    ? ctor.Invoke(new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer })
                    : Activator.CreateInstance(t, true));
            }
            Application = app;
            app.PerformCreate();
            return app;
        }

        // Starts the launcher activity with ACTION_MAIN, or, given a url, the app activity whose [IntentFilter] takes an
        // ACTION_VIEW of it (as a tapped link would; the launcher activity when none does), then runs the looper until idle.
        public static void Launch(string url = null)
        {
            StartApplication();
            var launcher = LauncherActivity;
            if (launcher == null) throw new InvalidOperationException("The app has no [Activity(MainLauncher = true)]");
            Intent intent = null;
            if (url != null)
            {
                intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)).AddCategory(Intent.CategoryBrowsable);
                if (Resolve(intent, typeof(Activity)) == null) intent = null;
            }
            if (intent == null)
                intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetComponent(new ComponentName(Application, launcher));
            Application.StartActivity(intent.AddFlags(ActivityFlags.NewTask));
            RunUntilIdle();
        }

        // ---- what happens on screen and around it ---------------------------------------------------------------

        public sealed class LogEntry
        {
            public string Tag;
            public string Message;
            public override string ToString() { return Tag + ": " + Message; }
        }

        static readonly List<LogEntry> log = new List<LogEntry>();
        static readonly List<Intent> externalIntents = new List<Intent>();
        static readonly List<string> toasts = new List<string>();
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static readonly SortedDictionary<string, Notification> notifications = new SortedDictionary<string, Notification>();

        // Raised for each log line (Android.Util.Log, and the host's own lines: intents, alarms, crashes).
        public static event Action<LogEntry> Logged;

        internal static void Log(string tag, string message)
        {
            var e = new LogEntry { Tag = tag, Message = message };
            lock (log) { log.Add(e); if (log.Count > 2000) log.RemoveAt(0); }
            var h = Logged;
            if (h != null) h(e);
        }

        // An exception that would crash the app on a phone is logged and kept, so the launcher can show it.
        public static IList<Exception> Crashes { get { lock (crashes) return crashes.ToList(); } }
        static readonly List<Exception> crashes = new List<Exception>();
        internal static void ReportCrash(string where, Exception e)
        {
            lock (crashes) crashes.Add(e);
            Log("AndroidRuntime", "FATAL in " + where + ": " + e);
        }

        // Intents that no class of the app takes (a browser, dialer, mail or SMS app would): in order, for the launcher to print.
        public static IList<Intent> ExternalIntents { get { lock (externalIntents) return externalIntents.ToList(); } }

        internal static void HandToOtherApp(Intent intent, string kind)
        {
            lock (externalIntents) externalIntents.Add(intent);
            Log("ActivityManager", kind + " handed to another app: " + intent + (intent.Data != null ? " " + intent.DataString : ""));
        }

        public static IList<string> Toasts { get { lock (toasts) return toasts.ToList(); } }
        internal static void ShowToast(string text) { lock (toasts) toasts.Add(text); Log("Toast", text); }

        // Dialogs being shown, the last one on top.
        public static IList<Dialog> Dialogs { get { lock (dialogs) return dialogs.ToList(); } }
        internal static void ShowDialog(Dialog d) { lock (dialogs) { dialogs.Remove(d); dialogs.Add(d); } Log("Dialog", "shown: " + d.Describe()); RequestLayout(); }
        internal static void HideDialog(Dialog d) { lock (dialogs) dialogs.Remove(d); }
        public static string DialogTitle(Dialog d) { return d.Title; }
        public static string DialogMessage(Dialog d) { var a = d as AlertDialog; return a == null ? null : a.Message; }
        public static IList<string> DialogItems(Dialog d) { var a = d as AlertDialog; return a == null || a.Items == null ? new string[0] : a.Items.ToList(); }

        // Button texts by their DialogInterface.Button* code (-1 positive, -2 negative, -3 neutral).
        public static IDictionary<int, string> DialogButtons(Dialog d)
        {
            var a = d as AlertDialog;
            return a == null ? new Dictionary<int, string>() : a.Buttons.ToDictionary(b => b.Key, b => b.Value.Key);
        }

        // Taps a dialog's button (DialogInterface.Button*) or item (its index); false when it has no such one.
        public static bool ClickDialog(Dialog d, int which)
        {
            var a = d as AlertDialog;
            return a != null && a.Click(which);
        }

        // Posted notifications by "tag:id" (tag empty when none).
        public static IDictionary<string, Notification> Notifications { get { lock (notifications) return new Dictionary<string, Notification>(notifications); } }

        internal static void PostNotification(string tag, int id, Notification n)
        {
            lock (notifications) notifications[(tag ?? "") + ":" + id] = n;
            Log("NotificationManager", "notify " + (tag ?? "") + ":" + id + " " + n);
        }

        // The user taps a notification: its content intent is sent; an auto-cancel one goes away.
        public static bool OpenNotification(string key)
        {
            Notification n;
            lock (notifications)
            {
                if (!notifications.TryGetValue(key, out n)) return false;
                if ((n.Flags & NotificationFlags.AutoCancel) != 0) notifications.Remove(key);
            }
            if (n.ContentIntent != null) n.ContentIntent.Send();
            RunUntilIdle();
            return true;
        }

        internal static Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case Context.AlarmService: return AlarmManager.Instance;
                case Context.NotificationService: return NotificationManager.Instance;
                case Context.ActivityService: return ActivityManager.Instance;
                case Context.ConnectivityService: return Android.Net.ConnectivityManager.Instance;
                case Context.InputMethodService: return Android.Views.InputMethods.InputMethodManager.Instance;
                default: return null;
            }
        }
    }
}
