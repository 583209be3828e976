using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Cirrious.CrossCore.Droid.Platform;
using Events.Android.Utils;

namespace Events.Android.Services.Photo
{
    internal sealed class PhotoSelect
    {
        private const int JpegQuality = 90;
        private readonly Context _context;

        public PhotoSelect(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// Can be called from any thread, because the dialog is posted to the main looper. The
        /// returned task is completed by the listeners.
        /// </summary>
        public Task<IDisposablePhoto> SelectAsync(string title = null)
        {
            var taskSource = new TaskCompletionSource<IDisposablePhoto>();
            using (var handler = new Handler(Looper.MainLooper))
            {
                handler.Post(() =>
                    {
                        try
                        {
                            // Items are listed in All() order, so each item's position equals its
                            // SelectItem id.
                            new AlertDialog.Builder(_context)
                            .SetTitle(title ?? Strings.Android_selectPhoto_title)
                            .SetItems(SelectItem.All().Select(i => i.Name).ToArray(),
                                      new ClickListener(_context, taskSource))
                            .SetOnCancelListener(new DialogCancelListener(taskSource))
                            .Show();
                        }
                        catch (System.Exception ex)
                        {
                            // Faulting the task lets the awaiting caller see the error, and the
                            // rethrow still raises it on the main thread.
                            taskSource.SetException(ex);
                            throw;
                        }
                    });
            }

            return taskSource.Task;
        }

        /// <summary>
        /// Lets the user pick a photo under the given dialog title and opens it for upload. A
        /// positive width and height bound the picture, which is then stored as JPEG; -1 keeps it
        /// as it is.
        /// </summary>
        public static async Task<PhotoUpload> SelectAndUploadAsync(Activity activity, string title, int width, int height)
        {
            var photo = await new PhotoSelect(activity).SelectAsync(title).ConfigureAwait(false);
            if (width > 0 && height > 0)
            {
                Shrink(photo.File, width, height);
            }
            return new PhotoUpload(photo);
        }

        private static void Shrink(string file, int width, int height)
        {
            var options = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeFile(file, options);
            options.InSampleSize = BitmapUtils.CalculateInSampleSize(options, width, height);
            options.InJustDecodeBounds = false;
            using (var bitmap = BitmapFactory.DecodeFile(file, options))
            {
                if (bitmap == null)
                    return;
                using (var stream = System.IO.File.Create(file))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, JpegQuality, stream);
                }
            }
        }
    }
}
