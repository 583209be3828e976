/*
 * Join row in track_speaker that links one track Id to one speaker Id.
 */
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Newtonsoft.Json;

namespace Events.Domain.Entities
{
    [ConferenceTable("track_speaker")]
    public class TrackToSpeakerRelation : Entity
    {
        public TrackToSpeakerRelation()
        {
        }

        [PrimaryKey, AutoIncrement]
        [JsonProperty("id")]
        public int Id { get; set; }
		
        public int TrackId { get; set; }
        public int SpeakerId { get; set; }

        public override string ToString()
        {
            return string.Format("id={0}, trackId={1}, speakerId={2}",Id, TrackId, SpeakerId);
        }
	}
}
