/*
 * Holds one TimeZoneInfo, set at construction and exposed read-only.
 */
using System;

namespace Events.Services.Update.Transport
{
	public sealed class TimeZoneUpdateTransport
	{
		public TimeZoneUpdateTransport(TimeZoneInfo source)
		{
			TimeZone = source;
		}

		public TimeZoneInfo TimeZone { get; private set; }
	}
}
