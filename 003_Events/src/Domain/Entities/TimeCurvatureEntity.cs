/*
 * A time span with a float factor. It is read from the "curvature_of_time" list of
 * UpdatedExtendedContent and stored in the TimeCurvature table, with both ends kept as UTC.
 */
using System;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Events.Data;
using Newtonsoft.Json;

namespace Events.Domain.Entities
{
    [ConferenceTable("TimeCurvature")]
	public sealed class TimeCurvatureEntity : Entity
	{
		public TimeCurvatureEntity()
		{
		}

        private DateTime _startUtc;
        private DateTime _endUtc;

		[JsonConverter(typeof(ConferenceDateTimeConverter)), JsonProperty("start")]
        public DateTime StartUtc
		{
            get { return _startUtc; }
            // Only the kind changes: a parsed 14:00 stays 14:00 and is tagged UTC. EndUtc does the
            // same.
            set { _startUtc = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
		}

		[JsonConverter(typeof(ConferenceDateTimeConverter)), JsonProperty("end")]
        public DateTime EndUtc
		{
            get { return _endUtc; }
            set { _endUtc = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
		}

		[JsonProperty("factor")]
		public float CurvatureFactor { get; set; }
	}
}
