/*
 * Join row in session_speaker that links one session Id to one speaker Id.
 */
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Newtonsoft.Json;

namespace Events.Domain.Entities
{
    [ConferenceTable("session_speaker")]
    public class SessionToSpeakerRelation : Entity
    {
        public SessionToSpeakerRelation()
        {}
				
        /// <summary>
        /// Overrides Id to add AutoIncrement, so SQLite assigns the key when a new link row is
        /// inserted.
        /// </summary>
        [PrimaryKey,AutoIncrement]
		[JsonProperty("id")]
        public override int Id { get; set; }
		
        public int SessionId { get; set; }
        public int SpeakerId { get; set; }

        public override string ToString()
        {
            return string.Format("id={0}, sessionId={1}, speakerId={2}",Id, SessionId, SpeakerId);
        }
    }
}
