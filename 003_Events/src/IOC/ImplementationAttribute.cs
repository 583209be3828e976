/*
 * Class attribute carrying container registration options; one class may carry several of them,
 * and subclasses do not inherit them.
 */
using System;
using System.Linq;

namespace Events.IOC
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class ImplementationAttribute : Attribute
    {
        public bool Lazy { get; set; }

        public Scope Scope { get; set; }

        public AppSettings.ApplicationKind[] SupportedApplications { get; set; }

        /// <summary>
        /// A null array accepts every kind, while an empty array accepts none.
        /// </summary>
        public bool IsSupportsApplicationKind(AppSettings.ApplicationKind kind)
        {
            return SupportedApplications == null || SupportedApplications.Contains(kind);
        }
    }
}
