using System;

namespace Events.Android.Services.Photo
{
    /// <summary>
    /// A photo file that is deleted when disposed.
    /// </summary>
    internal interface IDisposablePhoto : IPhoto, IDisposable
    {
    }
}
