/*
 * Data object filled by Newtonsoft.Json from the id, url, eventId and isPublished JSON fields; it
 * also exposes those values through explicit IProfileImage getters, which are read-only even
 * though the public properties have setters.
 */
using Newtonsoft.Json;

namespace Events.Android.Misc.Networking
{
    internal sealed class JsonProfileImage : IProfileImage
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("eventId")]
        public int EventId { get; set; }

        [JsonProperty("isPublished")]
        public bool IsPublished { get; set; }

        #region IProfileImage Members

        int IProfileImage.EventId
        {
            get { return EventId; }
        }

        int IProfileImage.Id
        {
            get { return Id; }
        }

        bool IProfileImage.IsPublished
        {
            get { return IsPublished; }
        }

        string IProfileImage.Url
        {
            get { return Url; }
        }

        #endregion
    }
}
