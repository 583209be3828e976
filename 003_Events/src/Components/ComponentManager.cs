/*
 * Decides which features the current conference enables by matching component tags against a name.
 * UI components are walked depth-first through nested groups, while services are checked in a flat
 * list, and both read the ComponentAttribute name of each component's runtime type. Each call
 * reads the conference manager's current conference again, so the answers follow a conference
 * switch. With no conference or no settings, nothing is enabled and the component list is empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Events.IOC;

namespace Events.Components
{
    /// <summary>
    /// A feature is the tag of a component: it is enabled when the current conference lists a
    /// component with that tag, among its UI components (groups included) or its services.
    /// </summary>
    [Implementation(Lazy = true, Scope = Scope.Singleton)]
    internal sealed class ComponentManager : IComponentManager
    {
        private readonly IConferenceManager _conferenceManager;

        public ComponentManager(IConferenceManager conferenceManager)
        {
            _conferenceManager = conferenceManager;
        }

        public bool IsFeatureEnabled(string name)
        {
            var conference = _conferenceManager.CurrentConference;
            if (conference == null || conference.Settings == null)
                return false;
            // UI components are tried first; the services are scanned only when no UI component
            // carries the tag.
            return GetComponentsForFeature(name).Any() || conference.Settings.Services.Any(s => HasTag(s, name));
        }

        public ICollection<IUIComponent> GetComponentsForFeature(string name)
        {
            var conference = _conferenceManager.CurrentConference;
            if (conference == null || conference.Settings == null)
                return new List<IUIComponent>();
            // Flatten yields a group before its subcomponents, so a group G holding A and B gives
            // G, A, B; null entries are skipped at every level.
            return Flatten(conference.Settings.UIComponents).Where(c => HasTag(c, name)).ToList();
        }

        private static IEnumerable<IUIComponent> Flatten(IEnumerable<IUIComponent> components)
        {
            foreach (var component in components.Where(c => c != null))
            {
                yield return component;
                var group = component as IUIComponentGroup;
                if (group != null && group.Subcomponents != null)
                    foreach (var subcomponent in Flatten(group.Subcomponents))
                        yield return subcomponent;
            }
        }

        private static bool HasTag(IComponent component, string tag)
        {
            // Inherited attributes are not read, so a subclass of a tagged component counts only
            // with its own attribute; the name comparison is case-sensitive.
            var attribute = component.GetType().GetTypeInfo().GetCustomAttribute<ComponentAttribute>(false);
            return attribute != null && attribute.Name == tag;
        }
    }
}
