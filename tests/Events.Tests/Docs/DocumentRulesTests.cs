/*
 * Drives DocumentViewModel against a local document server and the app's Documents folder,
 * checking what a row shows before, during and after a download. Each test makes a document with a
 * fresh name, serves or withholds its bytes by URL path, clicks the model, then polls with
 * Phone.Until while the looper runs. Resetting the server's Gate before a click keeps the transfer
 * part way, at 25, until Gate.Set, so a test can act mid-download.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Events.Domain.Entities;
using Events.ViewModels;
using Xunit;

namespace Events.Tests.Docs
{
    /// <summary>
    /// What a document shows and does while it downloads, and how its files are kept: through DocumentViewModel on the
    /// running app, as the documents list makes them.
    /// </summary>
    [Collection("Android host")]
    public class DocumentRulesTests
    {
        private static DocumentEntity Document(string extension, long size)
        {
            // Eight hex digits of a new Guid keep each document's files apart from other tests'
            // files in the shared Documents folder.
            var name = "rule-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            return new DocumentEntity
            {
                Name = name, FileName = name + "." + extension, UniqueName = name + "." + extension, ExpectedSize = size,
                UrlPath = "https://storage.conferences.example/event-1001/docs/" + name + "." + extension
            };
        }

        /// <summary>
        /// Where a document is kept; the ".tmp" suffix gives its part file, which must be gone
        /// after a cancel, a failure or a new model.
        /// </summary>
        private static string Saved(DocumentEntity document, string suffix = "")
        {
            return Path.Combine(Phone.DocumentsFolder, document.UniqueName + suffix);
        }

        [Fact]
        public void ADownloadShowsItsShareCancelsAtTheNextDataAndAFailureLeavesNothing()
        {
            using (var server = new DocsServer())
            {
                var document = Document("pdf", 1000);
                server.Files[new Uri(document.UrlPath).AbsolutePath] = new byte[1000];
                server.Gate.Reset();
                var model = new DocumentViewModel(document) { GoneFromScreen = true };
                // Before any download the row shows the expected size in bytes and a thumbnail
                // chosen by the pdf extension.
                Assert.Equal("1000 B", model.FileAdditionalInfo);
                Assert.Equal("ic_files_pdf", model.Thumbnail);

                model.OnClick.Execute(null);
                Assert.True(model.InProgress && model.ShowCancel && model.OnCancel.CanExecute(null));
                Assert.True(Phone.Until(() => model.Progress > 0));
                Assert.Equal(25, model.Progress);

                // Cancel clears the shown state at once, but InProgress stays true until the next
                // data arrives, which Gate.Set lets through.
                model.OnCancel.Execute(null);
                Assert.Equal(0, model.Progress);
                Assert.False(model.ShowCancel);
                Assert.False(model.OnCancel.CanExecute(null));
                Assert.True(model.InProgress);
                server.Gate.Set();
                Assert.True(Phone.Until(() => !model.InProgress));
                Assert.False(model.CancelInProgress);
                Assert.False(model.IsDownloaded);
                Assert.False(File.Exists(Saved(document, ".tmp")));

                // This path is never added to server.Files, so the download must fail:
                // DownloadFailed fires once and every flag falls back.
                var missing = Document("pdf", 10);
                var failed = 0;
                model = new DocumentViewModel(missing);
                model.DownloadFailed += (s, e) => failed++;
                model.OnClick.Execute(null);
                Assert.True(Phone.Until(() => failed == 1));
                Assert.False(model.InProgress || model.ShowCancel || model.IsDownloaded);
                Assert.False(File.Exists(Saved(missing, ".tmp")));
            }
        }

        [Fact]
        public void ARunningDownloadIsTakenUpByTheNextModelAndALeftoverPartIsRemoved()
        {
            using (var server = new DocsServer())
            {
                var document = Document("txt", 800);
                // 800 bytes cycling a to z, e.g. byte 27 is 'b', so a cut or mixed-up file would
                // not compare equal.
                var text = Enumerable.Range(0, 800).Select(i => (byte)('a' + i % 26)).ToArray();
                server.Files[new Uri(document.UrlPath).AbsolutePath] = text;
                server.Gate.Reset();
                var first = new DocumentViewModel(document) { GoneFromScreen = true };
                first.OnClick.Execute(null);
                Assert.True(Phone.Until(() => first.Progress > 0));

                // The list is made again while the file comes in: the new row shows the same download.
                var again = new DocumentViewModel(document) { GoneFromScreen = true };
                // The new model picks up the running download on construction, without a click.
                Assert.True(again.InProgress && again.ShowCancel);
                server.Gate.Set();
                Assert.True(Phone.Until(() => again.IsDownloaded && !again.InProgress && again.Progress == 100));
                // One request on the server shows that the second model did not start a download
                // of its own.
                Assert.Equal(1, server.Requests);
                // Only the new row handles the finished download.
                Assert.True(first.Progress < 100);
                Assert.Equal(text, File.ReadAllBytes(Saved(document)));
                // Once the download has finished, the row offers to show the document in place of
                // its size.
                Assert.Equal(Strings.ShowDocument, again.FileAdditionalInfo);

                // Once finished, the download is no longer offered to new rows, and a part left by a stopped app goes.
                File.WriteAllText(Saved(document, ".tmp"), "part");
                // Made after the finish, this model must see no download and remove the stale part
                // file.
                var later = new DocumentViewModel(document);
                Assert.False(later.InProgress);
                Assert.False(File.Exists(Saved(document, ".tmp")));
            }
        }

        [Fact]
        public void AFileOfATypeNoAppKnowsIsNotHandedOnAndTheUserIsTold()
        {
            var document = Document("xyz", 4);
            // The file is put in place first, so the click opens it instead of downloading it; the
            // folder may not exist yet in a fresh run.
            Directory.CreateDirectory(Phone.DocumentsFolder);
            File.WriteAllText(Saved(document), "data");
            var intents = AndroidHost.ExternalIntents.Count;
            var toasts = AndroidHost.Toasts.Count;

            new DocumentViewModel(document).OnClick.Execute(null);
            AndroidHost.RunUntilIdle();
            // No app handles .xyz, so no intent leaves the app and exactly one new toast tells the
            // user.
            Assert.Equal(intents, AndroidHost.ExternalIntents.Count);
            Assert.Equal(Strings.Error_unsupportedFile, AndroidHost.Toasts.Skip(toasts).Single());
        }
    }
}
