/*
 * Tells whether a named feature is enabled and which UI components it has.
 */
using System.Collections.Generic;

namespace Events.Components
{
    public interface IComponentManager
    {
        bool IsFeatureEnabled(string name);

        ICollection<IUIComponent> GetComponentsForFeature(string name);
    }
}
