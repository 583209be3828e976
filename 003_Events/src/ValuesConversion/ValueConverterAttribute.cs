using System;

namespace Events.ValuesConversion
{
    /// <summary>
    /// Marks a value converter with the name it is registered under
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class ValueConverterAttribute : Attribute
    {
        /// <summary>
        /// The name is used as the registry key in bindings. AllowMultiple lets one converter be
        /// registered under several names.
        /// </summary>
        public ValueConverterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
