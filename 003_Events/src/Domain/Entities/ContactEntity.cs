/*
 * Extends the short contact with a city, social accounts, phone, email and a remote image, and
 * maps it to the contacts table. The image's remote URL and local name both pass through the Image
 * field.
 */
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Newtonsoft.Json;
using Events.Data.Domain;

namespace Events.Domain.Entities
{
    [ConferenceTable("contacts")]
    public class ContactEntity : ContactShortEntity
	{
        /// <summary>
        /// Image has no initializer here and is left out of JSON. ImagePath and ImageName both
        /// dereference it, so it must be assigned before they are used.
        /// </summary>
        [JsonIgnore]
        public RemoteFile Image;

		[JsonProperty ("City")]
		public string City { get; internal set; }

		[JsonProperty ("Facebook")]
	    public string FacebookAccount { get; internal set; }

	    [JsonProperty ("Twitter")]
	    public string TwitterAccount { get; internal set; }

        [JsonProperty("vk")]
        public string VKAccount { get; set; }

        [JsonProperty("ImagePath")]
        public string ImagePath
        {
            get { return Image.RemoteUrl; }
            set { Image.SetupUrl(value); }
        }

        [JsonProperty("Phone")]
        public string Phone { get; set; }
        [JsonProperty("Email")]
        public string Email { get; set; }

        [Ignore, JsonIgnore]
        public string ImageName { get { return Image.LocalName; } }
	}
}
