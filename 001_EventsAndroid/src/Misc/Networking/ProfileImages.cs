/*
 * Read-only contracts for a profile image record (id, URL, event id, published flag) and for a
 * full image paired with a thumbnail.
 */
namespace Events.Android.Misc.Networking
{
    internal interface IProfileImage
    {
        int Id { get; }
        string Url { get; }
        int EventId { get; }
        bool IsPublished { get; }
    }

    internal interface IProfileImages
    {
        IProfileImage Image { get; }
        IProfileImage Thumbnail { get; }
    }
}
