/*
 * Lists the two logo forms: an icon with a title, or an image.
 */
namespace Events.Components
{
    public enum ConferenceLogoType
    {
        IconAndTitle,
        Image
    }
}
