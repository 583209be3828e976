/*
 * Pairs a resource kind (Local, Res or Asset) with its path, and neither value changes after
 * construction. The Obsolete attribute has its error flag set, so any use is a compile error.
 */
using System;

namespace Events.Android.PlatformBridge
{
	[Obsolete("Use Events.Android.Utils.Images.ResourceFactory", true)]
	public sealed class TypedResourceHolder
	{
		public enum ResourceType
		{
			Local,
			Res,
			Asset
		}

		public TypedResourceHolder(ResourceType type, string path)
		{
			Type = type;
			Path = path;
		}

		public ResourceType Type
		{
			get;
			private set;
		}

		public string Path
		{
			get;
			private set;
		}

		public override string ToString()
		{
			return $"[TypedResourceHolder Type={Type}, Path={Path ?? "<null>"}]";
		}
	}
}
