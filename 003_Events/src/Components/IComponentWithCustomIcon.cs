/*
 * Lets a component supply its own icon name for display.
 */
namespace Events.Components
{
    public interface IComponentWithCustomIcon
    {
        string DisplayIcon { get; }
    }
}
