/*
 * Gallery image row with a URL, a description and an Order value, read from the afterparty list in
 * extended content.
 */
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Events.Domain.Entities;

namespace Events.Domain
{
    [ConferenceTable("GalleryImage")]
	public sealed class GalleryItemEntity : Entity
	{
		public GalleryItemEntity()
		{
		}
        [Newtonsoft.Json.JsonProperty("ImagePath")]
		public string ImageUrl { get; set; }
        [Newtonsoft.Json.JsonProperty("Description")]
		public string ImageDescription { get; set; }

        [Newtonsoft.Json.JsonProperty("Order")]
		public int Order { get; set; }
	}
}
