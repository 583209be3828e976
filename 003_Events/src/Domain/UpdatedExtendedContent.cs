using System.Collections.Generic;
using Events.Domain.Entities;
using Newtonsoft.Json;

namespace Events.Domain
{ 
	public class UpdatedExtendedContent
	{
		public UpdatedExtendedContent()
		{
		}

		[JsonProperty("afterparty")]
		public List<GalleryItemEntity> AfterpartyImages { get; set; }

		[JsonProperty("curvature_of_time")]
		public List<TimeCurvatureEntity> TimeCurvatures { get; set; }

        [JsonProperty("documents")]
        public List<DocumentEntity> Documents { get; set; }


        /// <summary>
        /// Second update payload, holding afterparty images, time-curvature spans and documents. It
        /// is parsed without the Replace setting that UpdatedContent uses.
        /// </summary>
        public static UpdatedExtendedContent FromString(string text)
        {
            return JsonConvert.DeserializeObject<UpdatedExtendedContent>(text);
        }
	}
}
