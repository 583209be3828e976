/*
 * Holds one indoor map floor for the conference table: its floor name, sort order, offsets, zoom
 * and image file.
 */
namespace Events.Domain.Entities
{
    using Cirrious.MvvmCross.Community.Plugins.Sqlite;
    using Events.Data.Domain;
    using Newtonsoft.Json;

    [ConferenceTable("IndoorMapEntity")]
    public class IndoorMapEntity : Entity
    {
        /// <summary>
        /// Created with the entity so ImagePath can be set during JSON deserialization without a
        /// null check.
        /// </summary>
        public RemoteFile Image = new RemoteFile();

        [JsonProperty("FloorName")]
        public string FloorName { get; set; }

        [JsonProperty("Order")]
        public int Order { get; set; }

        [JsonProperty("OffsetTop")]
        public int OffsetTop { get; set; }

        [JsonProperty("OffsetLeft")]
        public int OffsetLeft { get; set; }

        [JsonProperty("Zoom")]
        public float Zoom { get; set; }

        /// <summary>
        /// A pass-through to Image: reading gives RemoteUrl and writing calls SetupUrl, so the JSON
        /// ImagePath value fills the RemoteFile.
        /// </summary>
        [JsonProperty("ImagePath")]
        public string ImagePath
        {
            get
            {
                return Image.RemoteUrl;
            }
            set
            {
                Image.SetupUrl(value);
            }
        }

        /// <summary>
        /// Ignore keeps this out of the SQLite table; the local name is read from Image on each
        /// get.
        /// </summary>
        [Ignore]
        public string ImageName
        {
            get
            {
                return this.Image.LocalName;
            }
        }
    }
}
