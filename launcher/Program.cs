// The launcher plays the phone, and no more: it starts the app on the Android host stand-in as the manifest would
// (its [Application] class and its MainLauncher activity, with an ACTION_VIEW intent when a URL is given), runs the
// main looper, prints the screen as text and takes the user's touches from standard input, one a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Events.Launcher
{
    static class Program
    {
        const string Help = "commands: screen | tap <id|text|image|up> | item <listId> <n> | pull <listId> | scroll <listId> end|top | scroll <id> <dx> <dy> | type <id> <text> | back | wait <ms> | broadcast <action> [key=value ...] | network on|off | js <interface> <method> [args] | link <url> | quit";

        static int toastsSeen, intentsSeen;

        static int Main(string[] args)
        {
            // A fresh phone each run unless ANDROID_DATA_DIR names one to keep.
            var data = Environment.GetEnvironmentVariable("ANDROID_DATA_DIR");
            if (string.IsNullOrEmpty(data))
                data = Path.Combine(Path.GetTempPath(), "events-phone-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            AndroidHost.DataDirectory = data;
            AndroidHost.AppAssembly = typeof(Events.Android.Setup).Assembly;
            // The phone's date, e.g. ANDROID_CLOCK=2026-12-20T07:00:00Z; the real time when unset.
            DateTimeOffset clock;
            if (DateTimeOffset.TryParse(Environment.GetEnvironmentVariable("ANDROID_CLOCK"), out clock))
                AndroidHost.SetClock(clock);
            var verbose = Environment.GetEnvironmentVariable("EVENTS_LOG") == "1";
            // Crashes and errors go to standard error; the whole log too with EVENTS_LOG=1.
            AndroidHost.Logged += e =>
            {
                if (verbose || e.Tag == "AndroidRuntime") Console.Error.WriteLine(e);
                else if (e.Tag.StartsWith("E/")) Console.Error.WriteLine(e.ToString().Split('\n')[0]);
            };

            AndroidHost.Launch(args.Length > 0 ? args[0] : null);
            Settle();
            var echo = Console.IsInputRedirected;
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (echo) Console.WriteLine("> " + line);
                var parts = line.Split(new[] { ' ' }, 2);
                var rest = parts.Length > 1 ? parts[1].Trim() : "";
                try
                {
                    switch (parts[0])
                    {
                        case "screen": Screen(); break;
                        case "tap": Tap(rest); break;
                        case "item": Item(rest); break;
                        case "pull": Drag(rest + " pull"); break;
                        case "scroll": Scroll(rest); break;
                        case "type": Type(rest); break;
                        case "back": if (!AndroidHost.Back()) Console.WriteLine("(the app has closed)"); break;
                        case "wait": AndroidHost.AdvanceTime(long.Parse(rest)); break;
                        case "broadcast": Broadcast(rest); break;
                        case "network": AndroidHost.SetOnline(rest == "on"); break;
                        case "js": Js(rest); break;
                        case "link": WebViews().First().FollowLink(rest); break;
                        case "quit": return 0;
                        default: Console.WriteLine(Help); break;
                    }
                }
                catch (Exception e) { Console.WriteLine("! " + e.GetType().Name + ": " + e.Message); }
                Settle();
                JsResult();
            }
            return 0;
        }

        // Runs the looper until nothing is due and no work arrives for a while, so background tasks can post their results.
        static void Settle() { AndroidHost.RunUntilIdle(300, 10000); }

        // ---- the screen as text ----

        static void Screen()
        {
            var activity = AndroidHost.CurrentActivity;
            Console.WriteLine("activity: " + (activity == null ? "(none)" : activity.GetType().Name + (activity.Title == null ? "" : " \"" + activity.Title + "\"")));
            if (activity != null)
            {
                var content = activity.Window.FindViewById(global::Android.Resource.Id.Content) as ViewGroup;
                for (int i = 0; content != null && i < content.ChildCount; i++) Print(content.GetChildAt(i), 1);
                var menu = AndroidHost.MenuItems;
                if (menu.Count > 0) Console.WriteLine("options menu: " + string.Join(" | ", menu.Select(m => m.TitleFormatted.ToString())));
            }
            foreach (var d in AndroidHost.Dialogs)
            {
                Console.WriteLine("dialog: " + AndroidHost.DialogTitle(d) + (AndroidHost.DialogMessage(d) == null ? "" : " - " + AndroidHost.DialogMessage(d)));
                var items = AndroidHost.DialogItems(d);
                for (int i = 0; i < items.Count; i++) Console.WriteLine("  " + i + ". " + items[i]);
                var buttons = AndroidHost.DialogButtons(d);
                if (buttons.Count > 0) Console.WriteLine("  buttons: " + string.Join(" | ", buttons.Values));
                var root = d.Window.FindViewById(global::Android.Resource.Id.Content) as ViewGroup;
                for (int i = 0; root != null && i < root.ChildCount; i++) Print(root.GetChildAt(i), 1);
            }
            var toasts = AndroidHost.Toasts;
            foreach (var t in toasts.Skip(toastsSeen)) Console.WriteLine("toast: " + t);
            toastsSeen = toasts.Count;
            foreach (var n in AndroidHost.Notifications) Console.WriteLine("notification " + n.Key + ": " + n.Value.ContentTitle + " - " + n.Value.ContentText);
            var intents = AndroidHost.ExternalIntents;
            foreach (var i in intents.Skip(intentsSeen)) Console.WriteLine("to another app: " + i.Action + (i.Data == null ? "" : " " + i.DataString) + (i.Type == null ? "" : " (" + i.Type + ")"));
            intentsSeen = intents.Count;
        }

        static void Print(View v, int depth)
        {
            var line = new string(' ', depth * 2) + v.GetType().Name + IdPart(v) + TextPart(v) + (v.Enabled ? "" : " [disabled]");
            if (v.Visibility != ViewStates.Visible)
            {
                Console.WriteLine(line + (v.Visibility == ViewStates.Gone ? " [gone]" : " [invisible]"));
                return;
            }
            var list = v as AdapterView;
            if (list != null)
            {
                Console.WriteLine(line + " (" + list.Count + " items)");
                for (int i = 0; i < list.ChildCount; i++)
                    Console.WriteLine(new string(' ', depth * 2 + 2) + i + ". " + ItemText(list.GetChildAt(i)));
                return;
            }
            Console.WriteLine(line);
            var group = v as ViewGroup;
            for (int i = 0; group != null && i < group.ChildCount; i++)
                if (!OffScreen(group.GetChildAt(i))) Print(group.GetChildAt(i), depth + 1);
        }

        static string IdPart(View v)
        {
            var name = IdName(v);
            return name == null ? "" : " #" + name;
        }

        static string IdName(View v)
        {
            if (v.Id <= 0) return null;
            try { return v.Resources.GetResourceEntryName(v.Id); }
            catch (Exception) { return null; }
        }

        static string TextPart(View v)
        {
            var web = v as global::Android.Webkit.WebView;
            if (web != null) return (web.Url == null ? "" : " <" + web.Url + ">") + (web.LoadedData == null ? "" : " \"" + System.Text.RegularExpressions.Regex.Replace(web.LoadedData, "(<[^>]*>|\\s)+", " ").Trim() + "\"") + (web.ServedResources.Count == 0 ? "" : " served by the app: " + string.Join(", ", web.ServedResources.Distinct()));
            var search = v as global::Android.Support.V7.Widget.SearchView;
            if (search != null) return string.IsNullOrEmpty(search.Query) ? "" : " \"" + search.Query + "\"";
            var map = v as global::Android.Gms.Maps.MapView;
            if (map != null) return map.Map == null ? "" : " markers: " + string.Join(", ", map.Map.Markers.Select(m => m.Title + " (" + m.Position.Latitude.ToString("0.####") + ", " + m.Position.Longitude.ToString("0.####") + ")"));
            var image = v as ImageView;
            if (image != null) return image.Drawable == null ? "" : " [" + image.Drawable + "]";
            var t = v as TextView;
            return t == null || string.IsNullOrEmpty(t.Text) ? "" : " \"" + t.Text.Replace("\n", "\\n") + "\"";
        }

        // An item's visible texts on one line.
        static string ItemText(View item)
        {
            var texts = Descendants(item).Where(x => x.IsShown).Select(x => x is ProgressBar ? ((ProgressBar)x).Progress * 100 / ((ProgressBar)x).Max + "%" : (x as TextView)?.Text).Where(s => !string.IsNullOrEmpty(s)).ToList();
            return texts.Count == 0 ? "(" + item.GetType().Name + ")" : string.Join(" | ", texts.Select(s => s.Replace("\n", "\\n")));
        }

        static IEnumerable<View> Descendants(View v)
        {
            yield return v;
            var g = v as ViewGroup;
            for (int i = 0; g != null && i < g.ChildCount; i++)
                if (!OffScreen(g.GetChildAt(i)))
                    foreach (var c in Descendants(g.GetChildAt(i))) yield return c;
        }

        // A ViewPager shows its current page; the pages either side stand off the screen.
        static bool OffScreen(View v)
        {
            var pager = v.Parent as global::Android.Support.V4.View.ViewPager;
            return pager != null && (v.Right <= 0 || v.Left >= pager.Width);
        }

        // ---- the user's touches ----

        // What the user can touch: the top dialog's views first, then the activity's.
        static IEnumerable<View> ShownViews()
        {
            var roots = AndroidHost.Dialogs.Reverse().Select(d => d.Window.DecorView).ToList();
            var activity = AndroidHost.CurrentActivity;
            if (activity != null) roots.Add(activity.Window.DecorView);
            return roots.SelectMany(Descendants).Where(v => v.IsShown);
        }

        static View Find(string idName) { return ShownViews().FirstOrDefault(v => IdName(v) == idName); }

        static void Tap(string target)
        {
            var view = Find(target) ?? (View)ShownViews().OfType<TextView>().FirstOrDefault(t => string.Equals((t.Text ?? "").Trim(), target, StringComparison.OrdinalIgnoreCase))
                ?? ShownViews().OfType<ImageView>().FirstOrDefault(i => i.Drawable != null && i.Drawable.ToString().EndsWith("/" + target + ")"));
            if (view != null)
            {
                Click(view);
                return;
            }
            var dialog = AndroidHost.Dialogs.LastOrDefault();
            if (dialog != null)
            {
                var button = AndroidHost.DialogButtons(dialog).FirstOrDefault(b => string.Equals(b.Value, target, StringComparison.OrdinalIgnoreCase));
                if (button.Value != null) { AndroidHost.ClickDialog(dialog, button.Key); return; }
                var index = AndroidHost.DialogItems(dialog).ToList().FindIndex(s => string.Equals(s, target, StringComparison.OrdinalIgnoreCase));
                if (index >= 0) { AndroidHost.ClickDialog(dialog, index); return; }
            }
            var item = AndroidHost.MenuItems.FirstOrDefault(m => string.Equals(m.TitleFormatted.ToString(), target, StringComparison.OrdinalIgnoreCase));
            if (item != null) { AndroidHost.SelectMenuItem(item.ItemId); return; }
            // The action bar's Up arrow.
            if (target == "up") { AndroidHost.SelectMenuItem(global::Android.Resource.Id.Home); return; }
            // A posted notification, by its key or title, from the status bar.
            var posted = AndroidHost.Notifications.FirstOrDefault(n => n.Key == target || string.Equals(n.Value.ContentTitle, target, StringComparison.OrdinalIgnoreCase));
            if (posted.Key != null) { AndroidHost.OpenNotification(posted.Key); return; }
            Console.WriteLine("! no view '" + target + "' on the screen");
        }

        // A swipe over a scrolling view by dx, dy pixels (over a ViewPager, a finger moving the other way, which turns its
        // page); a list's drag otherwise.
        static void Scroll(string args)
        {
            var parts = args.Split(' ');
            int dx, dy;
            if (parts.Length < 3 || !int.TryParse(parts[1], out dx) || !int.TryParse(parts[2], out dy)) { Drag(args); return; }
            var view = Find(parts[0]);
            if (view == null) { Console.WriteLine("! no view '" + parts[0] + "' on the screen"); return; }
            if (view is global::Android.Support.V4.View.ViewPager) Swipe(view, view.Width / 2, view.Height / 2, -dx, -dy);
            else view.ScrollBy(dx, dy);
        }

        static void Item(string args)
        {
            var parts = args.Split(' ');
            var list = Find(parts[0]) as AdapterView;
            if (list == null) { Console.WriteLine("! no list '" + parts[0] + "' on the screen"); return; }
            var n = int.Parse(parts[1]);
            var child = list.GetChildAt(n);
            if (child == null) { Console.WriteLine("! the list has no item " + n); return; }
            // A finger on the middle of the row: the view there that takes taps (the row's own layout when it takes them),
            // else the row itself, which is the list's item click.
            float x = child.Left + child.Width / 2, y = child.Top + child.Height / 2;
            list.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0));
            list.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x, y, 0));
        }

        // The tap goes to the view, or the nearest parent that takes taps, or else a child that does; a disabled one
        // takes it and does nothing.
        static void Click(View view)
        {
            var target = view;
            while (target != null && !target.Clickable) target = target.Parent as View;
            target = target ?? Descendants(view).FirstOrDefault(v => v.Clickable && v.IsShown);
            if (target != null && !target.Enabled) Console.WriteLine("(it is disabled: nothing happens)");
            else if (target == null || !target.PerformClick()) Console.WriteLine("(nothing happens)");
        }

        // A finger drags the list: "pull" down a third of the screen from its top edge; "end" ("top") up (down) until its
        // last (first) item stands at the list's bottom (top) edge.
        static void Drag(string args)
        {
            var parts = args.Split(' ');
            var list = Find(parts[0]) as AdapterView;
            if (list == null || parts.Length < 2) { Console.WriteLine("! no list '" + parts[0] + "' on the screen"); return; }
            var first = list.GetChildAt(0);
            var last = list.GetChildAt(list.ChildCount - 1);
            float x = list.Width / 2, y = parts[1] == "end" ? list.Height - 1 : 1, dy;
            if (parts[1] == "pull") dy = list.Resources.DisplayMetrics.HeightPixels / 3;
            else if (parts[1] == "end") dy = last == null ? 0 : Math.Min(0, list.Height - list.PaddingBottom - last.Bottom);
            else dy = first == null ? 0 : Math.Max(0, list.PaddingTop - first.Top);
            if (dy == 0 && parts[1] != "pull") { Console.WriteLine("(the list does not move)"); return; }
            Swipe(list, x, y, 0, dy);
        }

        // A finger put down at x, y on the view and moved by dx, dy in ten steps.
        static void Swipe(View view, float x, float y, float dx, float dy)
        {
            view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0));
            for (int i = 1; i <= 10; i++)
                view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Move, x + dx * i / 10, y + dy * i / 10, 0));
            view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x + dx, y + dy, 0));
        }

        static void Type(string args)
        {
            var parts = args.Split(new[] { ' ' }, 2);
            var view = Find(parts[0]);
            var text = parts.Length > 1 ? parts[1] : "";
            var search = view as global::Android.Support.V7.Widget.SearchView;
            if (search != null) search.SetQuery(text, false);
            else if (view is TextView) ((TextView)view).Text = text;
            else Console.WriteLine("! no text field '" + parts[0] + "' on the screen");
        }

        // ---- a page's scripts ----

        static Task<object> jsCall;
        static string jsMethod;

        static IEnumerable<global::Android.Webkit.WebView> WebViews()
        {
            var activity = AndroidHost.CurrentActivity;
            return activity == null ? Enumerable.Empty<global::Android.Webkit.WebView>() : Descendants(activity.Window.DecorView).OfType<global::Android.Webkit.WebView>();
        }

        // A page calls a [JavascriptInterface] method of an object the app gave to AddJavascriptInterface, by its exported
        // name, on a thread of its own as on a phone; words in double quotes are one argument.
        static void Js(string args)
        {
            var words = Regex.Matches(args, "\"([^\"]*)\"|(\\S+)").Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
            var target = WebViews().Select(w => w.JavascriptInterfaces.TryGetValue(words[0], out var o) ? o : null).FirstOrDefault(o => o != null);
            if (target == null) { Console.WriteLine("! no page with '" + words[0] + "' on the screen"); return; }
            var method = target.GetType().GetMethods().FirstOrDefault(m => m.GetCustomAttribute<global::Android.Webkit.JavascriptInterfaceAttribute>() != null
                && (m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name ?? m.Name) == words[1]);
            if (method == null) { Console.WriteLine("! '" + words[0] + "' has no method '" + words[1] + "'"); return; }
            var values = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            jsMethod = words[1];
            jsCall = Task.Run(() => method.Invoke(target, values));
        }

        // The call's result, once it has returned (a call that waits for the user returns after a later command).
        static void JsResult()
        {
            if (jsCall == null || !jsCall.IsCompleted) return;
            var e = jsCall.Exception?.GetBaseException();
            Console.WriteLine(jsMethod + (e != null ? " threw " + e.GetType().Name + ": " + e.Message : " returned" + (jsCall.Result == null ? "" : " " + jsCall.Result)));
            jsCall = null;
        }

        static void Broadcast(string args)
        {
            var parts = args.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var intent = new Intent(parts[0]);
            foreach (var kv in parts.Skip(1).Select(p => p.Split(new[] { '=' }, 2)))
                intent.PutExtra(kv[0], kv.Length > 1 ? kv[1] : "");
            AndroidHost.SendSystemBroadcast(intent);
        }
    }
}
