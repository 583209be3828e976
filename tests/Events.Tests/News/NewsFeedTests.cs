/*
 * Plays the news screen against a local tweet API served by Listener, which the constructor starts
 * and Dispose stops after going back online. Answer serves a token request and timeline or search
 * requests, paged by since_id and max_id over the shared _ids list, which the test grows while
 * answers run on the thread pool. The helpers pull and scroll with synthetic touch events, tap
 * rows and read each laid-out row's text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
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
        /// <summary>
        /// Page limit of Answer; the first pull shows only 20 of the 25 tweets.
        /// </summary>
        private const int PageSize = 20;
        private readonly Listener _server;
        private readonly List<long> _ids = new List<long>();

        public NewsFeedTests()
        {
            _server = new Listener(Answer);
        }

        public void Dispose()
        {
            AndroidHost.SetOnline(true);
            _server.Dispose();
        }

        // The account's tweets between since_id and max_id, newest first, one page at a time.
        private void Answer(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            string body;
            // The token request gets a fixed bearer token; every other path is answered with
            // tweets.
            if (context.Request.Url.AbsolutePath == "/oauth2/token")
                body = "{\"token_type\":\"bearer\",\"access_token\":\"t\"}";
            else
            {
                List<long> page;
                // Locked because answers run on the thread pool while the test adds ids. since_id
                // excludes its id and max_id includes it; with ids 1 to 25 and neither given, the
                // page is 25 down to 6.
                lock (_ids)
                    page = _ids.Where(id => id > long.Parse(query["since_id"] ?? "0") && id <= long.Parse(query["max_id"] ?? long.MaxValue.ToString()))
                        .OrderByDescending(id => id).Take(PageSize).ToList();
                // The hour is id % 24, e.g. 01:00 for id 25, written in the API's created_at form;
                // every tweet is by devconf.
                var tweets = string.Join(",", page.Select(id => "{\"id_str\":\"" + id + "\",\"created_at\":\"Tue Dec 01 " + (id % 24).ToString("00")
                    + ":00:00 +0000 2026\",\"text\":\"Tweet " + id + "\",\"user\":{\"name\":\"DevConf\",\"screen_name\":\"devconf\",\"profile_image_url\":\"https://img.example/d.png\"}}"));
                // The timeline gets a bare array, the search an object holding statuses.
                body = context.Request.Url.AbsolutePath.EndsWith("user_timeline.json") ? "[" + tweets + "]" : "{\"statuses\":[" + tweets + "]}";
            }
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static string[] Rows(AdapterView list)
        {
            // Only rows laid out as children are read; each row's last TextView is taken as its
            // tweet text.
            return Enumerable.Range(0, list.ChildCount).Select(i => Phone.Descendants(list.GetChildAt(i)).OfType<TextView>().Last().Text).ToArray();
        }

        private static void Choose(AdapterView list, string text)
        {
            // Taps the first laid-out row holding a TextView with exactly this text; First throws
            // if none does.
            Tap(Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).First(row => Phone.Descendants(row).OfType<TextView>().Any(t => t.Text == text)));
        }

        private static void Tap(View row)
        {
            Phone.TapRow(row);
            AndroidHost.RunUntilIdle(300);
        }

        // A finger on the list from y, moved by dy in ten steps.
        private static void Drag(View list, float y, float dy)
        {
            list.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 10, y, 0));
            // Each move goes dy / 10 further, e.g. 60 px for dy 600, ending where Up is sent.
            for (var i = 1; i <= 10; i++)
                list.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Move, 10, y + dy * i / 10, 0));
            list.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 10, y + dy, 0));
            AndroidHost.RunUntilIdle(300);
        }

        // The first visit to the news screen in the app's run: the services' caches are empty.
        [Fact]
        public void TheNewsScreenShowsPullsAndPagesTheTweetsAndKeepsThemOffline()
        {
            AndroidHost.SetOnline(false);
            var activity = Phone.ToMenu();
            // Counted here so the last check sees only crashes from this visit.
            var crashes = AndroidHost.Crashes.Count;
            Choose((AdapterView)activity.FindViewById(Resource.Id.NavigationMenuList), "News");
            var list = (AdapterView)activity.FindViewById(Resource.Id.TweetListView);
            var message = Phone.Descendants(activity.Window.DecorView).OfType<TextView>().Single(t => t.Text == Strings.Error_noConnectionMessage);
            Assert.Equal(0, list.Count);
            Assert.True(message.IsShown);

            lock (_ids)
                _ids.AddRange(Enumerable.Range(1, 25).Select(i => (long)i));
            AndroidHost.SetOnline(true);
            // Pulling down from the top refreshes: the 20 newest of 25, Tweet 25 down to Tweet 6.
            Drag(list, 1, 600);
            Assert.Equal(Enumerable.Range(6, PageSize).Reverse().Select(i => "Tweet " + i), Rows(list));
            Assert.False(message.IsShown);

            lock (_ids)
                _ids.Add(26);
            Drag(list, 1, 600);
            Assert.Equal(new[] { "Tweet 26", "Tweet 25" }, Rows(list).Take(2));

            var last = list.GetChildAt(list.ChildCount - 1);
            // dy runs from the last row's bottom to the padded bottom, negative while that row
            // runs past it, which scrolls the list to its end; the list is then expected to hold
            // all 26.
            Drag(list, list.Height - 1, list.Height - list.PaddingBottom - last.Bottom);
            Assert.Equal(Enumerable.Range(1, 26).Reverse().Select(i => "Tweet " + i), Rows(list));

            // The second row, Tweet 25; the tap opens the author's page, named from the server's
            // screen_name devconf.
            Tap(list.GetChildAt(1));
            var page = AndroidHost.ExternalIntents.Last();
            Assert.Equal(Intent.ActionView, page.Action);
            Assert.Equal("https://twitter.com/devconf", page.DataString);

            // Offline, the other tab has nothing to show, and this one still has all.
            AndroidHost.SetOnline(false);
            var tabs = Phone.Descendants(activity.Window.DecorView).OfType<ColoredSpinner>().Single();
            // The hashtag tab was never loaded, so offline it shows the message, while News keeps
            // its 26 tweets.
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
