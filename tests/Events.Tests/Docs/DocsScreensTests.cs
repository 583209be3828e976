/*
 * Runs the documents, about, map, floor plan and gallery screens against a local DocsServer. The
 * server answers each request from Files by URL path, counts the hits, and sends a quarter of the
 * body. It then flushes and waits on Gate before sending the rest, so with Gate reset a download
 * can be caught part way. Tests put remote files into Files before opening a screen. Disposing the
 * server opens Gate so no request stays blocked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Android.App;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Events.Android;
using Events.Android.Controls;
using Events.Android.Views;
using IT.Norlarix.Android.Library.Imagezoom;
using Xunit;
using MapView = Android.Gms.Maps.MapView;

namespace Events.Tests.Docs
{
    /// <summary>
    /// The content host that EVENTS_SERVER points the app at: files by path (counted in Requests), 404 for the rest. A
    /// file goes out in two parts, the second once Gate is open, so a download can be seen under way.
    /// </summary>
    internal sealed class DocsServer : IDisposable
    {
        private readonly Listener _listener;
        /// <summary>
        /// Keyed by the request's absolute path, so keys start with a slash and carry no host or
        /// query.
        /// </summary>
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        /// <summary>
        /// Starts open, so files go out whole unless a test resets it.
        /// </summary>
        public readonly ManualResetEventSlim Gate = new ManualResetEventSlim(true);
        /// <summary>
        /// Bumped with Interlocked from the listener's threads; only requests for known files are
        /// counted.
        /// </summary>
        public int Requests;

        public DocsServer()
        {
            _listener = new Listener(Answer);
        }

        private void Answer(HttpListenerContext context)
        {
            byte[] body;
            lock (Files)
                Files.TryGetValue(context.Request.Url.AbsolutePath, out body);
            // Unknown paths get a 404 with no body and are not counted.
            if (body == null)
                context.Response.StatusCode = 404;
            else
            {
                Interlocked.Increment(ref Requests);
                context.Response.ContentLength64 = body.Length;
                // The full length is declared before any bytes, so a client can show progress from
                // the first part. For 397 bytes, 99 (397 / 4, integer division) go out now and 298
                // after the gate.
                context.Response.OutputStream.Write(body, 0, body.Length / 4);
                context.Response.OutputStream.Flush();
                // Waits at most 20 seconds, so a gate that is never opened still lets the response
                // finish.
                Gate.Wait(20000);
                context.Response.OutputStream.Write(body, body.Length / 4, body.Length - body.Length / 4);
            }
            context.Response.Close();
        }

        public void Dispose()
        {
            // The gate is opened before the listener is disposed, which releases any request still
            // waiting on it.
            Gate.Set();
            _listener.Dispose();
        }

        /// <summary>The start of a PNG file of that size, as much as a decoder reads of it.</summary>
        public static byte[] Png(int width, int height)
        {
            // 33 bytes: the fixed opening copied in, then width and height as big-endian 32-bit
            // integers at offsets 16 and 20; the remaining bytes stay zero.
            var png = new byte[33];
            new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }.CopyTo(png, 0);
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder(width)).CopyTo(png, 16);
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder(height)).CopyTo(png, 20);
            return png;
        }
    }

    /// <summary>
    /// Documents, about, the map, the indoor map and the gallery, from the menu of the bundled conference.
    /// </summary>
    [Collection("Android host")]
    public class DocsScreensTests
    {
        [Fact]
        public void ADocumentDownloadsWithProgressOpensInAnotherAppAndOpensAgainWithoutADownload()
        {
            // Any copy saved by an earlier run is removed, so the first tap has to download.
            var saved = Path.Combine(Phone.DocumentsFolder, "program-1001.pdf");
            if (File.Exists(saved))
                File.Delete(saved);
            using (var server = new DocsServer())
            {
                var pdf = Enumerable.Range(0, 397).Select(i => (byte)i).ToArray();
                server.Files["/event-1001/docs/program.pdf"] = pdf;
                // With the gate reset the download stalls after its first quarter, so the progress
                // bar can be caught between 1 and 99.
                server.Gate.Reset();
                Phone.Menu("Documents");
                Assert.IsType<DocumentListView>(Phone.Page());
                var list = (AdapterView)Phone.Page().View.FindViewById(Resource.Id.ContactListView);
                // Before any download the row shows the title and the size 397 B.
                Assert.Equal(new[] { "Conference program", "397 B" }, Phone.Texts(list.GetChildAt(0)));
                var intents = AndroidHost.ExternalIntents.Count;

                Phone.TapRow(list.GetChildAt(0));
                var bar = (ProgressBar)list.GetChildAt(0).FindViewById(Resource.Id.ProgressBar);
                // Until polls, so the check waits for the first bytes to arrive and move the bar.
                Assert.True(Phone.Until(() => bar.IsShown && bar.Progress > 0));
                Assert.InRange(bar.Progress, 1, 99);
                Assert.True(Phone.Descendants(list.GetChildAt(0)).OfType<ImageButton>().Single().IsShown);
                server.Gate.Set();
                // Opening the gate lets the rest arrive, and the check then waits for the document
                // to be handed to another app.
                Assert.True(Phone.Until(() => AndroidHost.ExternalIntents.Count > intents));

                var opened = AndroidHost.ExternalIntents.Last();
                Assert.Equal("android.intent.action.VIEW", opened.Action);
                Assert.Equal("application/pdf", opened.Type);
                // Both the file handed over and the copy in the documents folder match the served
                // bytes exactly.
                Assert.Equal(pdf, File.ReadAllBytes(new Uri(opened.DataString).LocalPath));
                Assert.Equal(pdf, File.ReadAllBytes(saved));
                Assert.Equal(new[] { "Conference program", Strings.ShowDocument }, Phone.Texts(list.GetChildAt(0)));
                Assert.False(bar.IsShown);

                // The second tap must open the saved file again: one more intent, the same URI,
                // and no new server request.
                var requests = server.Requests;
                Phone.TapRow(list.GetChildAt(0));
                AndroidHost.RunUntilIdle();
                Assert.Equal(intents + 2, AndroidHost.ExternalIntents.Count);
                Assert.Equal(opened.DataString, AndroidHost.ExternalIntents.Last().DataString);
                Assert.Equal(requests, server.Requests);
            }
        }

        [Fact]
        public void AboutShowsItsPageThroughThePreprocessorTheConferencesCopyFirst()
        {
            // The conference's own page and background are removed, so About falls back to the
            // page bundled with the app.
            var page = EVResources.CurrentConferenceResources.GetFullPath("about.html");
            var background = EVResources.CurrentConferenceResources.GetFullPath("about_background");
            File.Delete(page);
            File.Delete(background);
            Phone.Menu("About");
            var web = (global::Android.Webkit.WebView)Phone.Page().View.FindViewById(Resource.Id.WebView);
            // The page bundled with the app, with the logo in place of its marker.
            Assert.Contains("DevConf 2026", web.LoadedData);
            Assert.Contains("<img class='bravodor_logo'", web.LoadedData);
            Assert.DoesNotContain("<!--bravodor_logo-->", web.LoadedData);

            // What an update downloaded: its page and its background.
            File.WriteAllText(page, "<p>Updated</p>");
            File.WriteAllBytes(background, DocsServer.Png(5, 2));
            // Leaving for another screen and coming back makes About load again and pick up the
            // written files.
            Phone.Menu("Map");
            Phone.Menu("About");
            web = (global::Android.Webkit.WebView)Phone.Page().View.FindViewById(Resource.Id.WebView);
            Assert.Equal("<p>Updated</p>", web.LoadedData);
            var image = (ImageView)Phone.Page().View.FindViewById(Resource.Id.BackgroundImageView);
            Assert.Equal(5, ((BitmapDrawable)image.Drawable).Bitmap.Width);
            File.Delete(page);
            File.Delete(background);
        }

        [Fact]
        public void TheMapMarksTheConferencePointsAndWithoutPlayServicesShowsTheAppsOwnDialog()
        {
            Phone.Menu("Map");
            var map = ((MapView)Phone.Page().View.FindViewById(Resource.Id.googlaMap)).Map;
            Assert.Equal(new[] { "DevConf venue", "Afterparty bar" }, map.Markers.Select(m => m.Title));
            // The camera target's latitude is the average of the two given latitudes, compared to
            // six decimal places.
            Assert.Equal((55.75579833984375 + 55.76020050048828) / 2, map.CameraPosition.Target.Latitude, 6);
            Assert.Equal(global::Android.Gms.Maps.GoogleMap.MapTypeHybrid, map.MapType);

            // The variable is set only while Map is reopened, and the finally block clears it so
            // it cannot leak into later tests.
            Environment.SetEnvironmentVariable("EVENTS_NO_PLAY_SERVICES", "1");
            try
            {
                // Gallery is opened in between, so Map is opened anew under the variable.
                Phone.Menu("Gallery");
                Phone.Menu("Map");
            }
            finally
            {
                Environment.SetEnvironmentVariable("EVENTS_NO_PLAY_SERVICES", null);
            }
            var dialog = AndroidHost.Dialogs.Last();
            Assert.Equal(Strings.Play_services_alert_title, AndroidHost.DialogTitle(dialog));
            // Without play services the map view holds no map.
            Assert.Null(((MapView)Phone.Page().View.FindViewById(Resource.Id.googlaMap)).Map);
            // Clicking the button labelled with the update text must close the dialog.
            AndroidHost.ClickDialog(dialog, AndroidHost.DialogButtons(dialog).Single(b => b.Value == Strings.Update_dialog_submit_button_text).Key);
            AndroidHost.RunUntilIdle();
            Assert.DoesNotContain(dialog, AndroidHost.Dialogs);
        }

        [Fact]
        public void TheIndoorMapShowsAFloorPlanAndTheSwitcherChangesTheFloor()
        {
            // The floor images are written straight into the conference resources; their widths of
            // 2 and 3 tell which floor's plan is shown.
            File.WriteAllBytes(EVResources.CurrentConferenceResources.GetFullPath("floor1.png"), DocsServer.Png(2, 1));
            File.WriteAllBytes(EVResources.CurrentConferenceResources.GetFullPath("floor2.png"), DocsServer.Png(3, 1));
            Phone.Menu("Floor plan");
            var view = Phone.Page().View;
            var switcher = (IndoorFloorSwitcherLayout)view.FindViewById(Resource.Id.floorSwitcher);
            Assert.Equal(new[] { "Ground floor", "First floor" }, Phone.Texts(switcher));
            var plan = (ImageView)view.FindViewById(Resource.Id.ImageView);
            Assert.Equal(2, ((BitmapDrawable)plan.Drawable).Bitmap.Width);

            // Clicking the second switcher entry shows the other floor's plan, the one 3 pixels
            // wide.
            switcher.GetChildAt(1).PerformClick();
            AndroidHost.RunUntilIdle();
            Assert.Equal(3, ((BitmapDrawable)plan.Drawable).Bitmap.Width);
        }

        [Fact]
        public void TheGalleryPagesZoomableImagesWithTheirDescriptions()
        {
            using (var server = new DocsServer())
            {
                // Gallery image i is served with width i, so the width shown identifies the page.
                for (var i = 1; i <= 3; i++)
                    server.Files["/event-1001/media/gallery" + i + ".png"] = DocsServer.Png(i, 3);
                Phone.Menu("Gallery");
                var view = Phone.Page().View;
                Assert.True(view.FindViewById(Resource.Id.viewPagerIndicator).IsShown);
                var pager = (global::Android.Support.V4.View.ViewPager)view.FindViewById(Resource.Id.viewPager);
                var descriptions = new[] { "Registration desk", "Opening keynote", "Afterparty" };
                for (var i = 0; i < 3; i++)
                {
                    // The page on the screen, then a finger swiping left to the next.
                    var page = (ViewGroup)Enumerable.Range(0, pager.ChildCount).Select(pager.GetChildAt).Single(p => p.Left == 0);
                    Assert.Equal(new[] { descriptions[i] }, Phone.Texts(page));
                    var image = Assert.IsType<ImageViewTouch>(page.FindViewById(Resource.Id.ImageView));
                    // Until waits for the image to download and decode.
                    Assert.True(Phone.Until(() => image.Drawable is BitmapDrawable));
                    Assert.Equal(i + 1, ((BitmapDrawable)image.Drawable).Bitmap.Width);
                    Assert.False(page.FindViewById(Resource.Id.ProgressBar).IsShown);
                    // Down, move and up from x 900 to x 100 at the same height make a leftward
                    // swipe to the next page.
                    pager.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 900, 100, 0));
                    pager.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Move, 500, 100, 0));
                    pager.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 100, 100, 0));
                    AndroidHost.RunUntilIdle();
                }
                // Three swipes over three pages end on index 2, the last page, since the final
                // swipe has no page to move to.
                Assert.Equal(2, pager.CurrentItem);
            }
        }
    }
}
