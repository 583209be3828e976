/*
 * Stores one networking meeting in the conference-scoped Meetings table, read from server JSON by
 * property name. InvitedId comes from the JSON field ProfileToId and is unique, so each invited
 * profile has at most one meeting row.
 */
using System;
using System.Diagnostics;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Newtonsoft.Json;
using Events.Net;

namespace Events.Domain.Entities
{
    [ConferenceTable("Meetings")]
    [DebuggerDisplay("[Id={Id}, Status={Status}, InvitedId={InvitedId}]")]
    public class MeetingEntity : Events.Domain.Entities.Entity
    {
        [JsonProperty("Info")]
        public string Info { get; set; }

        [JsonProperty("ProfileToId"), Unique]
        public int InvitedId { get; set; }

        /// <summary>
        /// Nullable, so a meeting may have no fixed time.
        /// </summary>
        [JsonProperty("Time")]
        public DateTime? Time { get; set; }

        [JsonProperty("Status")]
        public ContactNetworkingStatus Status { get; set; }

        [JsonProperty("SuggestedTimeString")]
        public string SuggestedTimeString { get; set; }
    }
}
