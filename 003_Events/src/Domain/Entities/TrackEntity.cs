/*
 * Full track row in the tracks table. It extends the short track with its sessions, host Ids and
 * an image path, which come from JSON but are not stored as columns. It also holds a speaker list
 * that is filled outside JSON, and it defines an equality check over sessions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Newtonsoft.Json;

namespace Events.Domain.Entities
{
    [ConferenceTable("tracks")]
    public class TrackEntity : TrackShortEntity
    {
        [Ignore]
        [JsonProperty("sessions")]
        public List<EventEntity> Sessions { get; set; }

        private List<ContactEntity> _speakerList;
        [Ignore]
        public List<ContactEntity> SpeakersList
        {
            // When unset, each read returns a new empty list, so additions are kept only after a
            // list is assigned.
            get { return _speakerList ?? new List<ContactEntity>(); }
            set { _speakerList = value; }
        } // need to ignore for serialization

        private List<int> _hosts;
        [JsonProperty("hostIds"), Ignore]
        public List<int> Hosts
        {
            get { return _hosts; }
            set { _hosts = value; }
        }

        [Ignore]
        [JsonProperty("ImagePath")]
        public string ImagePath { get; set; }

        public bool Equals(TrackEntity s)
        {
            // This needs base.Equals to hold and both session lists to be non-null and the same
            // length. It then joins the sessions by Id and requires every matched pair to be
            // equal. Sessions whose Id has no match in the other list produce no pair and do not
            // affect the result.
            return base.Equals(s) && (s.Sessions != null) && (Sessions != null) && s.Sessions.Count == Sessions.Count &&
                s.Sessions.Join(Sessions,
                    outer => outer.Id,
                    inner => inner.Id,
                    (outer, inner) => outer.Equals(inner)
                    ).All(p => p);
        }
    }
}
