/*
 * Marks a conference list row as a conference or a section.
 */
namespace Events.ViewModels
{
    public enum ConferencesListItemType
    {
        Conference,
        Section,
    }
}
