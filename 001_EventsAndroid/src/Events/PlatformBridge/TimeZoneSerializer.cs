/*
 * Converts a TimeZoneInfo to and from the string that ToSerializedString produces, so a stored
 * time zone can be rebuilt with FromSerializedString.
 */
using System;
using Events.IOC;
using Events.PlatformBridge;

namespace Events.PlatformBridge
{
	[Implementation(Scope = Scope.PerContext)]
	internal sealed class TimeZoneSerializer : ITimeZoneSerializer
	{
		TimeZoneInfo ITimeZoneSerializer.Deserialize(string data)
		{
			return TimeZoneInfo.FromSerializedString(data);
		}

		string ITimeZoneSerializer.Serialize(TimeZoneInfo timeZone)
		{
			return timeZone.ToSerializedString();
		}
	}
}
