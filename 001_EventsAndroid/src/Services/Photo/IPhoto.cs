/*
 * Exposes a photo only through its File string.
 */
using Android.Graphics;

namespace Events.Android.Services.Photo
{
    interface IPhoto
    {
        string File { get; }
    }
}
