using System;

namespace Events.Components
{
	/// <summary>
	/// Indicates that the class is a component that can be registered within a composite handler.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	internal sealed class ComponentAttribute : Attribute
	{
		public ComponentAttribute(string name)
		{
			// Name under which the component is registered with a composite handler.
			Name = name;
		}

		public string Name { get; private set; }
	}
}
