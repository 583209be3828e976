using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Events.Android;
using Events.Android.Controls;
using Xunit;

namespace Events.Tests.News
{
    /// <summary>
    /// The news screen of the bundled conference (timeline of "devconf", hashtag "#devconf2026")
    /// against a tweet API on this machine, which the REST client reaches through EVENTS_SERVER.
    /// </summary>
    [Collection("Android host")]
    public class NewsFeedTests : IDisposable
    {
        private const int PageSize = 20;
        private readonly HttpListener _server = new HttpListener();
        private readonly int _port = FreePort();
        private readonly List<long> _ids = new List<long>();

        public NewsFeedTests()
        {
            _server.Prefixes.Add("http://*:" + _port + "/");
            _server.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("EVENTS_SERVER", null);
            _server.Stop();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        // The account's tweets between since_id and max_id, newest first, one page at a time.
        private void Serve()
        {
            while (_server.IsListening)
            {
                try
                {
                    var context = _server.GetContext();
                    var query = context.Request.QueryString;
                    string body;
                    if (context.Request.Url.AbsolutePath == "/oauth2/token")
                        body = "{\"token_type\":\"bearer\",\"access_token\":\"t\"}";
                    else
                    {
                        List<long> page;
                        lock (_ids)
                            page = _ids.Where(id => id > long.Parse(query["since_id"] ?? "0") && id <= long.Parse(query["max_id"] ?? long.MaxValue.ToString()))
                                .OrderByDescending(id => id).Take(PageSize).ToList();
                        var tweets = string.Join(",", page.Select(id => "{\"id_str\":\"" + id + "\",\"created_at\":\"Tue Dec 01 " + (id % 24).ToString("00")
                            + ":00:00 +0000 2026\",\"text\":\"Tweet " + id + "\",\"user\":{\"name\":\"DevConf\",\"screen_name\":\"devconf\",\"profile_image_url\":\"https://img.example/d.png\"}}"));
                        body = context.Request.Url.AbsolutePath.EndsWith("user_timeline.json") ? "[" + tweets + "]" : "{\"statuses\":[" + tweets + "]}";
                    }
                    var bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        private static IEnumerable<View> Descendants(View view)
        {
            yield return view;
            var group = view as ViewGroup;
            for (var i = 0; group != null && i < group.ChildCount; i++)
                foreach (var child in Descendants(group.GetChildAt(i)))
                    yield return child;
        }

        private static string[] Rows(AdapterView list)
        {
            return Enumerable.Range(0, list.ChildCount).Select(i => Descendants(list.GetChildAt(i)).OfType<TextView>().Last().Text).ToArray();
        }

        private static void Choose(AdapterView list, string text)
        {
            Tap(Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).First(row => Descendants(row).OfType<TextView>().Any(t => t.Text == text)));
        }

        // A finger on the row reaches the first view in it that takes taps, else the row.
        private static void Tap(View row)
        {
            (Descendants(row).Skip(1).FirstOrDefault(v => v.Clickable && v.IsShown) ?? row).PerformClick();
            AndroidHost.RunUntilIdle(300);
        }

        // A finger on the list from y, moved by dy in ten steps.
        private static void Drag(View list, float y, float dy)
        {
            list.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 10, y, 0));
            for (var i = 1; i <= 10; i++)
                list.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Move, 10, y + dy * i / 10, 0));
            list.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 10, y + dy, 0));
            AndroidHost.RunUntilIdle(300);
        }

        private void Online(bool online)
        {
            Environment.SetEnvironmentVariable("EVENTS_SERVER", "http://127.0.0.1:" + (online ? _port : FreePort()));
        }

        // The first visit to the news screen in the app's run: the services' caches are empty.
        [Fact]
        public void TheNewsScreenShowsPullsAndPagesTheTweetsAndKeepsThemWhenTheServerIsGone()
        {
            Online(false);
            AndroidHost.RunUntilIdle();
            var crashes = AndroidHost.Crashes.Count;
            var activity = AndroidHost.CurrentActivity;
            Choose((AdapterView)activity.FindViewById(Resource.Id.NavigationMenuList), "News");
            var list = (AdapterView)activity.FindViewById(Resource.Id.TweetListView);
            var message = Descendants(activity.Window.DecorView).OfType<TextView>().Single(t => t.Text == Strings.Error_noConnectionMessage);
            Assert.Equal(0, list.Count);
            Assert.True(message.IsShown);

            lock (_ids)
                _ids.AddRange(Enumerable.Range(1, 25).Select(i => (long)i));
            Online(true);
            Drag(list, 1, 600);
            Assert.Equal(Enumerable.Range(6, PageSize).Reverse().Select(i => "Tweet " + i), Rows(list));
            Assert.False(message.IsShown);

            lock (_ids)
                _ids.Add(26);
            Drag(list, 1, 600);
            Assert.Equal(new[] { "Tweet 26", "Tweet 25" }, Rows(list).Take(2));

            var last = list.GetChildAt(list.ChildCount - 1);
            Drag(list, list.Height - 1, list.Height - list.PaddingBottom - last.Bottom);
            Assert.Equal(Enumerable.Range(1, 26).Reverse().Select(i => "Tweet " + i), Rows(list));

            Tap(list.GetChildAt(1));
            var page = AndroidHost.ExternalIntents.Last();
            Assert.Equal(Intent.ActionView, page.Action);
            Assert.Equal("https://twitter.com/devconf", page.DataString);

            // Without the server, the other tab has nothing to show, and this one still has all.
            Online(false);
            var tabs = Descendants(activity.Window.DecorView).OfType<ColoredSpinner>().Single();
            Choose(tabs, "#devconf2026");
            Assert.Equal(0, list.Count);
            Assert.True(message.IsShown);
            Choose(tabs, "News");
            Assert.Equal(26, list.Count);
            Assert.False(message.IsShown);
            Assert.Equal(crashes, AndroidHost.Crashes.Count);
        }
    }
}
