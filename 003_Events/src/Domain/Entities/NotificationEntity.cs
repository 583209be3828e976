/*
 * A notification row with a title, a message and a time. The time is read from the JSON "Time" key
 * through ConferenceDateTimeConverter and stored as UTC.
 */
using System;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Newtonsoft.Json;

namespace Events.Domain.Entities
{
    [ConferenceTable("notifications")]
    public class NotificationEntity:Entity
    {
        public NotificationEntity()
        {
        }

        private DateTime _time;

        [JsonProperty("Time"), JsonConverter(typeof(Data.ConferenceDateTimeConverter))]
        public DateTime TimeUtc
        {
            get { return _time; }
            // SpecifyKind relabels the kind without shifting the clock, so the value read is kept
            // as is and only tagged UTC.
            set { _time = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
        }

        [JsonProperty]
        public String Title { get; set; }
        [JsonProperty]
        public String Message { get; set; }

        public override string ToString ()
        {
            return string.Format ("[NotificationEntity: Id={0}, TimeUtc={1}, Title={2}, Message={3}]", Id, TimeUtc, Title, Message);
        }
	}
}
