/*
 * Looks up a component by tag, using reflection over its own assembly. It looks for the type that
 * implements IComponent and carries exactly one ComponentAttribute whose Name equals the tag. It
 * creates that type with its parameterless constructor, runs its methods marked with
 * ComponentRegisterAttribute, and returns it.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

using Events.Utils.Reflection;

namespace Events.Components
{
    public class ComponentFactory
    {
        public ComponentFactory ()
        {
        }

        public IComponent CreateComponent(string tag)
        {
            return CreateComponent(tag, null);
        }

        /// <summary>
        /// if there is more than one component with defined tag - exception will be thrown
        /// </summary>
        public IComponent CreateComponent(string tag, IDictionary param)
        {
            var assembly = typeof(ComponentFactory).GetTypeInfo().Assembly;
            var component = assembly.DefinedTypes.Where(t =>
            {
                var attrs = t.GetCustomAttributes(typeof(ComponentAttribute), false);
                return (t.ImplementedInterfaces.Contains(typeof(IComponent)) && attrs.Count() == 1
                      && ((attrs.First() as ComponentAttribute).Name.Equals(tag)));
            });
            // The Where query is lazy, so each Count and First call scans the assembly's types
            // again.
            if (component.Count() > 1)
            {
                throw new Exception("There are some classes with equal component attribute");
            }
            else if (component.Count() == 1)
            {
                var obj =  Activator.CreateInstance(component.First().AsType()) as IComponent;
                obj.InvokeMethodsWithAttribute(typeof(ComponentRegisterAttribute));
                return obj;
            }
            // When no type matches, the result is null rather than an exception; ConferenceParser
            // casts the result with as and logs or skips a null.
            return null;
        }
    }
}
