/*
 * A stored map point with a title and coordinates, kept in the MapPointEntity table.
 */
using Newtonsoft.Json;

namespace Events.Domain.Entities
{
    [ConferenceTable("MapPointEntity")]
    public class MapPointEntity : Entity
    {
        public MapPointEntity()
        {
        }

        [JsonProperty("Title")]
        public string Title { get; set; }

        /// <summary>
        /// The JSON keys are Lat and Lng, so payloads must use these short names rather than the
        /// property names.
        /// </summary>
        [JsonProperty("Lat")]
        public float Latitude { get; set; }

        [JsonProperty("Lng")]
        public float Longitude { get; set; }
    }
}
