// Part of the Android host stand-in: the activity stack (start, finish, back, results, launch flags and modes) and intent resolution.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public static partial class AndroidHost
    {
        /// <summary>
        /// Every activity sits on this one list, with no tasks: NewTask without ClearTask starts
        /// the activity on the same stack, whereas Android may put it in another task.
        /// </summary>
        static readonly List<Activity> stack = new List<Activity>();

        // The activity on top (resumed, or about to be), or null.
        public static Activity CurrentActivity { get { lock (stack) return stack.LastOrDefault(a => !a.IsFinishing); } }

        // The activities from bottom to top.
        public static IList<Activity> Activities { get { lock (stack) return stack.Where(a => !a.IsFinishing).ToList(); } }

        static IEnumerable<Type> Components(Type baseType) { return AppTypes.Where(t => baseType.IsAssignableFrom(t) && !t.IsAbstract); }

        static Type FindByName(Type baseType, string className)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
            }).FirstOrDefault(t => baseType.IsAssignableFrom(t) && (t.FullName == className || string.Equals(RegisteredName(t), className, StringComparison.OrdinalIgnoreCase)));
        }

        static string RegisteredName(Type t)
        {
            var r = t.GetCustomAttribute<Android.Runtime.RegisterAttribute>(false);
            return r == null ? null : r.Name.Replace('/', '.');
        }

        // The class an intent names, or the first app class of that kind whose [IntentFilter] takes it.
        static Type Resolve(Intent intent, Type baseType)
        {
            if (intent.Component != null)
                return intent.Component.Type ?? FindByName(baseType, intent.Component.ClassName);
            if (intent.Package != null && intent.Package != PackageName) return null;
            var forActivity = baseType == typeof(Activity);
            // When several app activities take an implicit intent, the first one found is used,
            // whereas Android asks the user to choose.
            return Components(baseType).FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>(false)
                .Any(f => IntentFilter.FromAttribute(f).Matches(forActivity && !intent.HasCategory(Intent.CategoryDefault) ? new Intent(intent).AddCategory(Intent.CategoryDefault) : intent)));
        }

        static readonly string[] systemActions =
        {
            Intent.ActionView, Intent.ActionDial, Intent.ActionInsert, Intent.ActionGetContent, Android.Provider.MediaStore.ActionImageCapture,
        };

        // An app activity that takes the intent; otherwise, for the actions a phone's own apps take (browser, dialer, mail...), theirs.
        internal static ComponentName ResolveActivity(Intent intent)
        {
            var t = Resolve(intent, typeof(Activity));
            if (t != null) return new ComponentName(Application, t);
            if (intent.Component == null && systemActions.Contains(intent.Action)) return new ComponentName("android", "system/" + intent.Action);
            return null;
        }

        // The phone's gallery answers a request for a picture with its one picture, a blank 1x1 PNG.
        static Intent GalleryPick(Intent intent)
        {
            if (intent.Action != Intent.ActionGetContent || !(intent.Type ?? "").StartsWith("image/")) return null;
            var file = System.IO.Path.Combine(DataPath("gallery"), "picture.png");
            if (!System.IO.File.Exists(file))
                System.IO.File.WriteAllBytes(file, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
            return new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(file)));
        }

        static ActivityAttribute Info(Type t) { return t.GetCustomAttribute<ActivityAttribute>(false) ?? new ActivityAttribute(); }

        internal static void StartActivity(Context from, Intent intent, int requestCode, Activity resultTo)
        {
            var target = Resolve(intent, typeof(Activity));
            if (target == null)
            {
                HandToOtherApp(new Intent(intent), "activity");
                if (resultTo != null && requestCode >= 0)
                {
                    var picked = GalleryPick(intent);
                    Post(() => resultTo.PerformActivityResult(requestCode, picked == null ? Result.Canceled : Result.Ok, picked));
                }
                return;
            }
            Log("ActivityManager", "START " + intent + " -> " + target.FullName);
            var copy = new Intent(intent);
            Post(() => Launch(target, copy, requestCode, resultTo));
        }

        static void Launch(Type type, Intent intent, int requestCode, Activity resultTo)
        {
            var info = Info(type);
            var flags = intent.Flags;
            Activity existing;
            lock (stack) existing = stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
            var top = CurrentActivity;
            var singleTop = (flags & ActivityFlags.SingleTop) != 0 || info.LaunchMode == LaunchMode.SingleTop;

            if ((flags & ActivityFlags.ClearTask) != 0 && (flags & ActivityFlags.NewTask) != 0)
            {
                FinishAll();
                existing = top = null;
            }
            else if (existing != null && ((flags & ActivityFlags.ClearTop) != 0 || info.LaunchMode == LaunchMode.SingleTask || info.LaunchMode == LaunchMode.SingleInstance))
            {
                // SingleInstance is handled like SingleTask on the one stack, whereas Android
                // keeps a singleInstance activity alone in a task of its own.
                List<Activity> above;
                lock (stack) above = stack.Skip(stack.IndexOf(existing) + 1).Where(a => !a.IsFinishing).ToList();
                foreach (var a in above) Destroy(a);
                if (singleTop || info.LaunchMode != LaunchMode.Multiple)
                {
                    Deliver(existing, intent);
                    return;
                }
                Destroy(existing);
                top = CurrentActivity;
            }
            else if (top != null && top.GetType() == type && singleTop)
            {
                Deliver(top, intent);
                return;
            }
            else if ((flags & ActivityFlags.ReorderToFront) != 0 && existing != null)
            {
                lock (stack) { stack.Remove(existing); stack.Add(existing); }
                if (top != null && top != existing) Pause(top);
                Deliver(existing, intent);
                if (top != null && top != existing) Stop(top);
                return;
            }

            var activity = Create(type);
            activity.Intent = intent;
            activity.Attach(Application);
            activity.NoHistory = info.NoHistory || (flags & ActivityFlags.NoHistory) != 0;
            activity.Title = info.Label == null ? ApplicationLabel : AppResources.Resolve(info.Label);
            if (requestCode >= 0) { activity.ResultTo = resultTo; activity.RequestCode = requestCode; }
            if (top != null) Pause(top);
            lock (stack) stack.Add(activity);
            try
            {
                activity.PerformCreate(null);
                // An activity that finishes in OnCreate is never shown: its posted finish resumes the one below.
                if (activity.IsFinishing) return;
                activity.PerformStart();
                activity.PerformResume();
                CreateOptionsMenu(activity);
            }
            catch (Exception e)
            {
                ReportCrash(type.Name + " start", e);
            }
            RequestLayout();
            if (top != null && top != activity && !activity.IsFinishing)
            {
                Stop(top);
                if (top.NoHistory) Destroy(top);
            }
        }

        static Activity Create(Type type)
        {
            var ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (ctor != null) return (Activity)ctor.Invoke(null);
            ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(IntPtr), typeof(Android.Runtime.JniHandleOwnership) }, null);
            if (ctor != null) return (Activity)ctor.Invoke(new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer });
            throw new MissingMethodException(type.FullName + " has no default constructor");
        }

        // An intent for an activity that is already there (single top, clear top): it is paused, gets OnNewIntent, and resumes.
        static void Deliver(Activity a, Intent intent)
        {
            Log("ActivityManager", "NEW INTENT " + intent + " -> " + a.GetType().FullName);
            var resumed = a.State == ActivityState.Resumed;
            if (resumed) a.PerformPause();
            a.PerformNewIntent(intent);
            if (a.State == ActivityState.Stopped) a.PerformRestart();
            a.PerformResume();
            RequestLayout();
        }

        static void Pause(Activity a)
        {
            if (a.State != ActivityState.Resumed) return;
            try { a.PerformPause(); } catch (Exception e) { ReportCrash(a.GetType().Name + ".OnPause", e); }
        }

        static void Stop(Activity a)
        {
            if (a.State != ActivityState.Paused && a.State != ActivityState.Started) return;
            try
            {
                // The bundle filled here is not kept, and Launch creates every activity with null
                // state, whereas Android hands the saved bundle back to OnCreate when it recreates
                // an activity.
                if (!a.IsFinishing) a.PerformSaveInstanceState(new Bundle());
                a.PerformStop();
            }
            catch (Exception e) { ReportCrash(a.GetType().Name + ".OnStop", e); }
        }

        static void Destroy(Activity a)
        {
            a.IsFinishing = true;
            Pause(a);
            Stop(a);
            lock (stack) stack.Remove(a);
            if (a.State == ActivityState.Destroyed) return;
            try { a.PerformDestroy(); } catch (Exception e) { ReportCrash(a.GetType().Name + ".OnDestroy", e); }
            foreach (var d in Dialogs.Where(d => d.Context == a)) HideDialog(d);
        }

        // Finish: the activity goes, the one below resumes and hears the result it asked for.
        internal static void FinishActivity(Activity a)
        {
            if (a.IsFinishing) return;
            a.IsFinishing = true;
            Log("ActivityManager", "FINISH " + a.GetType().FullName);
            Post(() =>
            {
                bool wasTop;
                lock (stack) { var i = stack.IndexOf(a); wasTop = i >= 0 && stack.Skip(i + 1).All(x => x.IsFinishing); }
                Pause(a);
                var below = CurrentActivity;
                if (wasTop && below != null)
                {
                    try
                    {
                        if (a.ResultTo == below && a.RequestCode >= 0)
                            below.PerformActivityResult(a.RequestCode, a.ResultCode, a.ResultData);
                        if (below.State == ActivityState.Stopped) below.PerformRestart();
                        if (below.State != ActivityState.Resumed) below.PerformResume();
                    }
                    catch (Exception e) { ReportCrash(below.GetType().Name + " resume", e); }
                }
                else if (a.ResultTo != null && a.RequestCode >= 0 && !a.ResultTo.IsFinishing)
                    a.ResultTo.PerformActivityResult(a.RequestCode, a.ResultCode, a.ResultData);
                Destroy(a);
                RequestLayout();
            });
        }

        internal static void FinishActivityFor(Activity caller, int requestCode)
        {
            foreach (var a in Activities.Where(x => x.ResultTo == caller && x.RequestCode == requestCode)) a.Finish();
        }

        internal static void FinishAll()
        {
            foreach (var a in Activities.AsEnumerable().Reverse()) Destroy(a);
        }

        // The user presses Back: the top dialog is cancelled, or the top activity hears OnBackPressed. False when nothing is left.
        public static bool Back()
        {
            var dialog = Dialogs.LastOrDefault();
            if (dialog != null) dialog.OnBackPressed();
            else
            {
                var top = CurrentActivity;
                if (top == null) return false;
                try
                {
                    if (!top.OnKeyDown(Keycode.Back, new KeyEvent()))
                        top.OnBackPressed();
                }
                catch (Exception e) { ReportCrash(top.GetType().Name + ".OnBackPressed", e); }
            }
            RunUntilIdle();
            return CurrentActivity != null;
        }

        internal static void CreateOptionsMenu(Activity a)
        {
            var menu = new Menu();
            // Only OnCreateOptionsMenu runs here; Android also calls OnPrepareOptionsMenu before
            // the menu is shown.
            if (a.OnCreateOptionsMenu(menu)) a.OptionsMenu = menu;
            else a.OptionsMenu = null;
        }

        // The top activity's options menu items (id, title), for the launcher.
        public static IList<IMenuItem> MenuItems
        {
            get
            {
                var a = CurrentActivity;
                var m = a == null ? null : a.OptionsMenu as Menu;
                return m == null ? new List<IMenuItem>() : m.Items.Where(i => i.IsVisible).Cast<IMenuItem>().ToList();
            }
        }

        // The user taps a menu item (or, with Android.Resource.Id.Home, the action bar's up button).
        public static bool SelectMenuItem(int itemId)
        {
            var a = CurrentActivity;
            if (a == null) return false;
            var item = a.OptionsMenu == null ? null : a.OptionsMenu.FindItem(itemId);
            if (item == null) item = new Android.Views.MenuItem { ItemId = itemId };
            var handled = false;
            try { handled = a.OnOptionsItemSelected(item); }
            catch (Exception e) { ReportCrash(a.GetType().Name + ".OnOptionsItemSelected", e); }
            RunUntilIdle();
            return handled;
        }
    }
}
