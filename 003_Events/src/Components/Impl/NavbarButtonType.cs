/*
 * Lists what a navigation bar button shows: nothing, text, an image or an icon.
 */
namespace Events.Components.Impl
{
    public enum NavbarButtonType
    {
        None,
        Text,
        Image,
        Icon
    }
}
