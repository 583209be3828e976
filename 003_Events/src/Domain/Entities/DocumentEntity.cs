using Newtonsoft.Json;

namespace Events.Domain.Entities
{
    /// <summary>
    /// A document published for the conference: shown by Name, downloaded from UrlPath and kept
    /// locally under UniqueName.
    /// </summary>
    [ConferenceTable("documents")]
    public class DocumentEntity : Entity
    {
        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("FileName")]
        public string FileName { get; set; }

        [JsonProperty("UrlPath")]
        public string UrlPath { get; set; }

        [JsonProperty("UniqueName")]
        public string UniqueName { get; set; }

        [JsonProperty("ExpectedSize")]
        public long ExpectedSize { get; set; }
    }
}
