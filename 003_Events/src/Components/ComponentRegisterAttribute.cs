using System;

namespace Events.Components
{
    /// <summary>
    /// Marks a parameterless component method that ComponentFactory runs on each new instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public sealed class ComponentRegisterAttribute : Attribute
    {
    }
}
