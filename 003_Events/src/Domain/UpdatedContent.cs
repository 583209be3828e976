/*
 * First update payload, holding lists of speakers, sessions, tracks and locations parsed from
 * JSON.
 */
using System.Collections.Generic;
using Events.Domain.Entities;
using Newtonsoft.Json;

namespace Events.Domain
{
	public class UpdatedContent
	{
		public UpdatedContent()
		{
		}

		[JsonProperty("speakers")]
		public List<ContactEntity> Speakers { get; set; }

		[JsonProperty("sessions")]
		public List<EventEntity> Sessions { get; set; }

		[JsonProperty("tracks")]
		public List<TrackEntity> Tracks { get; set; }
		[JsonProperty("locations")]
		public List<LocationEntity> Locations { get; set; }


		public static UpdatedContent FromString(string text)
		{
            // Replace makes the serializer build new objects and lists from the payload instead of
            // filling ones that constructors or initializers already created.
            var settings = new JsonSerializerSettings() {ObjectCreationHandling = ObjectCreationHandling.Replace};
            return JsonConvert.DeserializeObject<UpdatedContent>(text, settings);
        }
	}
}
