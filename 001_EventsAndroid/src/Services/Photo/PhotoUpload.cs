using System;
using System.IO;

namespace Events.Android.Services.Photo
{
    /// <summary>
    /// A selected photo opened for reading; disposing closes the stream and deletes the file.
    /// </summary>
    internal sealed class PhotoUpload : IDisposable
    {
        private readonly IDisposablePhoto _photo;

        public PhotoUpload(IDisposablePhoto photo)
        {
            _photo = photo;
            ImageStream = System.IO.File.OpenRead(photo.File);
        }

        public Stream ImageStream { get; }

        public void Dispose()
        {
            ImageStream.Dispose();
            _photo.Dispose();
        }
    }
}
