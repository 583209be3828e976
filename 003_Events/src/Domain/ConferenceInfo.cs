/*
 * Holds conference metadata parsed from JSON by FromString, which reads dates through one shared
 * IsoDateTimeConverter. UpdateServerPaths is still read from JSON but is left out of the SQLite
 * table by Ignore.
 */
using System;
using System.Collections.Generic;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Events.Domain
{
	public class ConferenceInfo
	{
		public ConferenceInfo()
		{
		}

		[JsonProperty("updateServerPaths"), Ignore]
		public List<string> UpdateServerPaths { get; internal set; }

		[JsonProperty("dataVersion")]
		public DateTime DataVersion { get; internal set; }

		public static ConferenceInfo FromString(string text)
		{
			return JsonConvert.DeserializeObject<ConferenceInfo>(text, _dateFormat);
		}

		private static readonly JsonConverter _dateFormat = new IsoDateTimeConverter();
	}
}
