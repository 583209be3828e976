using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Events.Data.Domain;
using Newtonsoft.Json;

namespace Events.Domain.Entities
{
    /// <summary>
    /// Contact data for lists, stored in the contacts table, shared with ContactEntity. Speakers
    /// and guests (attendees) are told apart by Role.
    /// </summary>
    [ConferenceTable("contacts")]
    public class ContactShortEntity : Entity
    {
        public enum ContactRole
        {
            Guest,
            Speaker
        }

        /// <summary>
        /// Backs ThumbnailPath and ThumbnailName.
        /// </summary>
        [JsonIgnore]
        public RemoteFile Thumbnail = new RemoteFile();

        [JsonProperty("Role")]
        public ContactRole Role { get; set; }

        [JsonProperty("FirstName")]
        public string FirstName { get; set; }

        [JsonProperty("LastName")]
        public string LastName { get; set; }

        [JsonProperty("Company")]
        public string Company { get; set; }

        [JsonProperty("Position")]
        public string Position { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("ThumbnailPath")]
        public string ThumbnailPath
        {
            get { return Thumbnail.RemoteUrl; }
            set { Thumbnail.SetupUrl(value); }
        }

        [Ignore, JsonIgnore]
        public string ThumbnailName { get { return Thumbnail.LocalName; } }

        /// <summary>
        /// The meeting this contact is invited to, joined in by the contact accessor.
        /// </summary>
        [Ignore, JsonIgnore]
        public MeetingEntity Meeting { get; set; }
    }
}
