/*
 * Track summary for the tracks table. It holds a name, description, color, an optional visibility
 * flag and optional start and end times kept as UTC. Location Ids and location entities are not
 * stored as columns.
 */
using System;
using System.Collections.Generic;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Events.Domain.Entities
{
    [ConferenceTable("tracks")]
    public class TrackShortEntity : Entity
    {
	    private DateTime? _startTime;
	    private DateTime? _endTime;
		
		/// <summary>
		/// StringEnumConverter writes and reads the flag by its enum name. A missing value stays
		/// null.
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
        public Nullable<TrackVisibilityFlag> VisibilityFlag { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }

        [JsonProperty("color")]
        public string Color { get; set; }

        [Ignore, Obsolete("fallback for iOS version")]
        public int EventsCount { get; set; } // for iOS version

        /// <summary>
        /// Unlike the event's LocationList, this returns null when nothing has been assigned.
        /// </summary>
        [Ignore]
        public List<LocationEntity> LocationList { get; set; } // need to ignore for serialization

        [Ignore]
        [JsonProperty("locationsIds")]
        public List<int> LocationIds { get; set; }

        [JsonProperty("startTime"), JsonConverter(typeof(Data.ConferenceDateTimeConverter))]
        public Nullable<DateTime> StartTimeUtc
        {
            get { return _startTime; }
            // A null time stays null, so a track may have no time. A value is only tagged UTC, not
            // converted. EndTimeUtc follows the same rule.
            set { _startTime = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : value; }
        }

        [JsonProperty("endTime"), JsonConverter(typeof(Data.ConferenceDateTimeConverter))]
        public Nullable<DateTime> EndTimeUtc
        {
            get { return _endTime; }
            set { _endTime = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : value; }
        }

        public override string ToString()
        {
            return String.Format("[Track: id={0} title={1}]", this.Id, this.Name);
        }
    }
}
