/*
 * Lets an interface name, through an attribute, the type that resolves it. ICustomResolver builds
 * an instance from the type to resolve and the target type.
 */
using System;

namespace Events.IOC
{
    /// <summary>
    /// Applies to interfaces only, at most once each, and is not inherited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, Inherited = false, AllowMultiple = false)]
    internal sealed class CustomResolverAttribute : Attribute
    {
        readonly Type customResolverType;

        public CustomResolverAttribute(Type customResolverType)
        {
            this.customResolverType = customResolverType;
        }

        public Type CustomResolverType
        {
            get { return customResolverType; }
        }
    }

    internal interface ICustomResolver
    {
        object Resolve(Type toResolve, Type targetType);
    }
}
