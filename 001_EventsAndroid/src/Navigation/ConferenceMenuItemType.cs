/*
 * Separates ordinary menu entries from header and footer entries.
 */
namespace Events.Android.Navigation
{
    internal enum ConferenceMenuItemType
    {
        MenuItem,
        Header,
        Footer
    }
}
