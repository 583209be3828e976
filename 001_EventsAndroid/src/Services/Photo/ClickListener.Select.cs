using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Provider;
using Events.Android.Navigation;

namespace Events.Android.Services.Photo
{
    internal sealed partial class ClickListener
    {
        /// <summary>
        /// The picked image is copied from its content URI into a temp file that the photo owns.
        /// </summary>
        private void SelectFromGallery()
        {
            var intent = new Intent(Intent.ActionGetContent);
            intent.SetType("image/*");
            Complete(new ActivityLauncher(_context).Launch(intent), null, data =>
            {
                var file = CreateTempFile();
                using (var source = _context.ContentResolver.OpenInputStream(data.Data))
                using (var target = System.IO.File.Create(file))
                {
                    source.CopyTo(target);
                }
                return file;
            });
        }

        /// <summary>
        /// The camera writes the picture into the temp file given as its output; the file is
        /// deleted again when no picture is taken.
        /// </summary>
        private void SelectFromCamera()
        {
            var file = CreateTempFile();
            var intent = new Intent(MediaStore.ActionImageCapture);
            intent.PutExtra(MediaStore.ExtraOutput, global::Android.Net.Uri.FromFile(new Java.IO.File(file)));
            Complete(new ActivityLauncher(_context).Launch(intent), file, data => file);
        }

        /// <summary>
        /// Passes the activity's result, cancel or error on to the selection task.
        /// </summary>
        private void Complete(Task<Intent> result, string fileToDeleteOnFailure, Func<Intent, string> toFile)
        {
            result.ContinueWith(t =>
            {
                try
                {
                    _taskSource.TrySetResult(new PhotoFile(toFile(t.Result)));
                }
                catch (Exception ex)
                {
                    if (fileToDeleteOnFailure != null)
                        System.IO.File.Delete(fileToDeleteOnFailure);
                    if (t.IsCanceled)
                        _taskSource.TrySetCanceled();
                    else
                        _taskSource.TrySetException(t.IsFaulted ? t.Exception.InnerException : ex);
                }
            });
        }
    }
}
