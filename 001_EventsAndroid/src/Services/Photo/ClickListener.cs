/*
 * Handles a choice in the photo-source dialog by sending it to the gallery or camera path, which
 * share the task source passed in.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Java.IO;

namespace Events.Android.Services.Photo
{
    internal sealed partial class ClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener
    {
        private readonly TaskCompletionSource<IDisposablePhoto> _taskSource;
        private readonly Context _context;

        public ClickListener(Context context, TaskCompletionSource<IDisposablePhoto> taskSource)
        {
            _taskSource = taskSource;
            _context = context;
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            // which is the index of the tapped row. It matches the item ids because SelectItem.All
            // lists Gallery (0) before Camera (1).
            if (SelectItem.Gallery.Id.Equals(which))
                SelectFromGallery();
            else if (SelectItem.Camera.Id.Equals(which))
                SelectFromCamera();
        }

        private string CreateTempFile()
        {
            // Creates an empty file in the temp directory with a random prefix. Disposing the Java
            // wrapper leaves the file on disk, and its path is returned.
            using (var photoFile = File.CreateTempFile(Guid.NewGuid() + "-", ".photo"))
            {
                return photoFile.AbsolutePath;
            }
        }
    }
}
