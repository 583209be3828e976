/*
 * Keeps an in-memory registry of component groups keyed by generated GUID strings, and searches a
 * conference's UI components by exact runtime type. FindFirstOrDefault takes the first element of
 * the list Find builds, so top-level matches win over segment subcomponents.
 */
using System.Collections.Generic;
using System.Linq;
using Events.Components;
using Events.Conference;

namespace Events.Components
{
    public class ComponentResolver : IComponentResolver
    {
        IDictionary<string, IUIComponentGroup> register;

        public ComponentResolver()
        {
            register = new Dictionary<string, IUIComponentGroup>();
        }

        public string RegisterComponent(IUIComponentGroup component)
        {
            string registrationId = System.Guid.NewGuid().ToString();
            register.Add(registrationId, component);
            // Registering the same group twice gives it two ids, and Id keeps only the latest one.
            component.Id = registrationId;
            return registrationId;
        }

        public IUIComponentGroup ComponentWithId(string id)
        {
            IUIComponentGroup component;
            // An unknown id yields null rather than throwing.
            register.TryGetValue(id, out component);
            return component;
        }

        public IEnumerable<T> Find<T>(IConference conference) where T : IUIComponent
        {
            // Matching uses type equality, not assignability, so subclasses of T are skipped, and
            // only direct subcomponents of SegmentComponent items are searched.
            var result = conference.Settings.UIComponents.Where(c => typeof (T).Equals(c.GetType())).Cast<T>().ToList();
            result.AddRange(conference.Settings.UIComponents.Where(c => typeof(SegmentComponent).Equals(c.GetType()))
                .Cast<SegmentComponent>()
                .SelectMany(seg => seg.Subcomponents)
                .Where(sub => typeof(T).Equals(sub.GetType())).Cast<T>());

            return result;
        }

        public T FindFirstOrDefault<T>(IConference conference) where T : IUIComponent
        {
            return Find<T>(conference).FirstOrDefault();
        }
    }
}
