/*
 * Defines a named component that is set up by calling InitComponent.
 */
namespace Events.Components
{
    public interface IComponent
    {
        string Name { get; }

        void InitComponent();
    }
}
