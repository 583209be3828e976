/*
 * Registers a component group and returns its string id, finds a group again by that id, and finds
 * the UI components of a given type within a conference, either all of them or the first one.
 */
using System.Collections.Generic;
using Events.Conference;

namespace Events.Components
{
    public interface IComponentResolver
    {
        string RegisterComponent(IUIComponentGroup component);

        IUIComponentGroup ComponentWithId(string id);

        IEnumerable<T> Find<T>(IConference conference) where T : IUIComponent;

        T FindFirstOrDefault<T>(IConference conference) where T : IUIComponent;
    }
}
