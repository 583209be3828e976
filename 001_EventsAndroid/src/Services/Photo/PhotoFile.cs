/*
 * Holds a photo's file path and deletes that file when disposed. After disposal the path can no
 * longer be read.
 */
using System;
using System.IO;

namespace Events.Android.Services.Photo
{
    internal sealed class PhotoFile : IDisposablePhoto
    {
        public static readonly PhotoFile Empty = new PhotoFile(string.Empty);
        private readonly string _file;
        private bool _disposed;

        public PhotoFile(string file)
        {
            _file = file;
        }

        public string File
        {
            get
            {
                if (_disposed)
                    throw new ObjectDisposedException("File removed");

                return _file;
            }
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // This runs before _disposed is set because the File getter throws once the
                    // flag is true. A second Dispose does nothing.
                    System.IO.File.Delete(File);
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
