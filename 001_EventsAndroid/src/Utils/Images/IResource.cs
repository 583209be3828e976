/*
 * A resource with a string id, an existence flag and a stream opener.
 */
using System.IO;

namespace Events.Android.Utils.Images
{
    public interface IResource
    {
        string Id { get; }
        Stream Open();
        bool Exists { get; }     
    }
}
