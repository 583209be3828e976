using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.File;
using Events.Android;
using Events.Android.Views;
using Events.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;

namespace Events.Tests
{
    /// <summary>The user's view of the app started on the Android host.</summary>
    internal static class Phone
    {
        public static IEnumerable<View> Descendants(View view)
        {
            yield return view;
            var group = view as ViewGroup;
            for (var i = 0; group != null && i < group.ChildCount; i++)
                foreach (var child in Descendants(group.GetChildAt(i)))
                    yield return child;
        }

        public static IEnumerable<View> Shown()
        {
            return Descendants(AndroidHost.CurrentActivity.Window.DecorView).Where(v => v.IsShown);
        }

        public static global::Android.Support.V4.App.Fragment Page()
        {
            return ((ConferencePresentationView)AndroidHost.CurrentActivity).SupportFragmentManager.FindFragmentById(Resource.Id.PageContainer);
        }

        /// <summary>The texts shown in the view, top down; the narrow spaces of times read as spaces.</summary>
        public static IEnumerable<string> Texts(View view)
        {
            return Descendants(view).Where(v => v.IsShown).OfType<TextView>().Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t))
                .Select(t => t.Replace('\u202F', ' '));
        }

        /// <summary>A finger on the view: the nearest one that takes taps, or the list row that holds it.</summary>
        public static void Click(View v)
        {
            for (; v != null; v = v.Parent as View)
            {
                var list = v.Parent as AdapterView;
                if (v.Clickable) { v.PerformClick(); break; }
                if (list != null) { var n = list.IndexOfChild(v); list.PerformItemClick(v, n, list.GetItemIdAtPosition(n)); break; }
            }
            AndroidHost.RunUntilIdle();
        }

        public static void Tap(string text)
        {
            Click(Shown().OfType<TextView>().First(t => t.Text == text));
        }

        /// <summary>A finger on the middle of a list row: the view there that takes taps, else the row (the list's item click).</summary>
        public static void TapRow(View row)
        {
            var list = (View)row.Parent;
            float x = row.Left + row.Width / 2, y = row.Top + row.Height / 2;
            list.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0));
            list.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x, y, 0));
        }

        /// <summary>Back to the conference screen; the app's icon starts it when it is closed.</summary>
        public static ConferencePresentationView ToMenu()
        {
            if (!AndroidHost.Activities.Any(a => a is ConferencePresentationView))
                Open(null);
            AndroidHost.RunUntilIdle();
            while (!(AndroidHost.CurrentActivity is ConferencePresentationView) && AndroidHost.Back())
                AndroidHost.RunUntilIdle();
            return (ConferencePresentationView)AndroidHost.CurrentActivity;
        }

        /// <summary>A finger on the menu's row of that name.</summary>
        public static void Menu(string name)
        {
            View row = Descendants(ToMenu().FindViewById(Resource.Id.NavigationMenuList)).OfType<TextView>().Single(t => t.Text == name);
            while (!row.Clickable)
                row = (View)row.Parent;
            row.PerformClick();
            AndroidHost.RunUntilIdle();
        }

        /// <summary>A link clicked in another app while the app's screens are closed, or the app's icon when the URL is null.</summary>
        public static void Open(string url)
        {
            foreach (var activity in AndroidHost.Activities.Reverse())
                activity.Finish();
            AndroidHost.RunUntilIdle();
            var app = AndroidHost.Application;
            app.StartActivity((url == null ? app.PackageManager.GetLaunchIntentForPackage(app.PackageName)
                : new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url)).AddCategory(Intent.CategoryBrowsable)).AddFlags(ActivityFlags.NewTask));
            AndroidHost.RunUntilIdle();
        }

        /// <summary>Answers each dialog still shown with its first button.</summary>
        public static void CloseDialogs()
        {
            foreach (var dialog in AndroidHost.Dialogs)
                AndroidHost.ClickDialog(dialog, AndroidHost.DialogButtons(dialog).Keys.First());
        }

        /// <summary>Runs the looper until the condition holds, for up to ten seconds of background work.</summary>
        public static bool Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
                AndroidHost.RunUntilIdle(20, 50);
            return condition();
        }

        /// <summary>Runs the looper until the app's background work has been quiet for 300 ms.</summary>
        public static void Settle()
        {
            AndroidHost.RunUntilIdle(300, 10000);
        }

        public static string DocumentsFolder { get { return Mvx.Resolve<IMvxFileStore>().NativePath("Documents"); } }
    }

    /// <summary>
    /// The server stand-in on a free port of this machine, with a data folder of the test's own; EVENTS_SERVER points
    /// the app at it while it runs.
    /// </summary>
    internal sealed class ServerStandIn : IDisposable
    {
        public readonly string Data = Path.Combine(Path.GetTempPath(), "events-server-" + Guid.NewGuid().ToString("N"));
        private readonly WebApplication _app;

        /// <summary>map adds the stand-in's endpoints, given the data folder.</summary>
        public ServerStandIn(Action<WebApplication, string> map)
        {
            Directory.CreateDirectory(Data);
            Address = "http://127.0.0.1:" + FreePort();
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(Address);
            _app = builder.Build();
            map(_app, Data);
            // Waits off this thread, whose synchronization context may be the main looper's, which does not run meanwhile.
            Task.Run(() => _app.StartAsync()).Wait();
            Environment.SetEnvironmentVariable("EVENTS_SERVER", Address);
        }

        public string Address { get; private set; }

        /// <summary>The content host over the data folder, where AddConference puts the conferences.</summary>
        public static ServerStandIn ContentHost()
        {
            return new ServerStandIn((app, data) => new ContentStore(data).Map(app));
        }

        /// <summary>stubs/Server/Content of the source tree.</summary>
        public static string Content
        {
            get
            {
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!Directory.Exists(Path.Combine(dir.FullName, "stubs/Server/Content")))
                    dir = dir.Parent;
                return Path.Combine(dir.FullName, "stubs/Server/Content");
            }
        }

        /// <summary>
        /// Serves conference id from a copy of a conference folder of stubs/Server/Content (e.g. "bundled/event-1001"):
        /// its files are copied, its folders linked. Returns the copy.
        /// </summary>
        public string AddConference(int id, string source)
        {
            source = Path.Combine(Content, source);
            var copy = Path.Combine(Data, "event-" + id);
            Directory.CreateDirectory(copy);
            foreach (var file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
            foreach (var folder in Directory.GetDirectories(source))
                Directory.CreateSymbolicLink(Path.Combine(copy, Path.GetFileName(folder)), Path.GetFullPath(folder));
            return copy;
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("EVENTS_SERVER", null);
            Task.Run(() => _app.StopAsync()).Wait();
            Directory.Delete(Data, true);
        }
    }

    /// <summary>
    /// A test's own HTTP server on a free port of this machine, which EVENTS_SERVER points the app at; each request is
    /// answered on the thread pool.
    /// </summary>
    internal sealed class Listener : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public Listener(Action<HttpListenerContext> answer)
        {
            var port = ServerStandIn.FreePort();
            Address = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add("http://*:" + port + "/");
            _listener.Start();
            new Thread(() =>
            {
                while (_listener.IsListening)
                    try { var c = _listener.GetContext(); ThreadPool.QueueUserWorkItem(_ => { try { answer(c); } catch (Exception) { } }); } catch (Exception) { }
            }) { IsBackground = true }.Start();
            Environment.SetEnvironmentVariable("EVENTS_SERVER", Address);
        }

        public string Address { get; private set; }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("EVENTS_SERVER", null);
            _listener.Stop();
        }
    }
}
