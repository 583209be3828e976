using System;
using System.Linq;
using System.Reflection;

namespace Events.Utils.Reflection
{
    public static class ReflectionExtensions
    {
        /// <summary>
        /// Calls every parameterless instance method of the object's type, public or not, that
        /// carries the attribute.
        /// </summary>
        public static void InvokeMethodsWithAttribute(this object target, Type attributeType)
        {
            var methods = target.GetType().GetRuntimeMethods()
                .Where(m => !m.IsStatic && m.GetParameters().Length == 0 && m.IsDefined(attributeType, true));
            foreach (var method in methods)
                method.Invoke(target, null);
        }
    }
}
