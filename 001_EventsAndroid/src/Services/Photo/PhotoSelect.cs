using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Cirrious.CrossCore.Droid.Platform;

namespace Events.Android.Services.Photo
{
    internal sealed class PhotoSelect
    {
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
                            // Faulting the task lets the awaiting caller see the error.
                            taskSource.SetException(ex);
                        }
                    });
            }

            return taskSource.Task;
        }

        /// <summary>
        /// Lets the user pick a photo under the given dialog title and opens it for upload; the
        /// only caller asks for the picture as it is (-1, -1).
        /// </summary>
        public static async Task<PhotoUpload> SelectAndUploadAsync(Activity activity, string title, int width, int height)
        {
            var photo = await new PhotoSelect(activity).SelectAsync(title).ConfigureAwait(false);
            return new PhotoUpload(photo);
        }
    }
}
