/*
 * Base for table rows, giving subclasses an integer primary key Id serialized as "id".
 */
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Newtonsoft.Json;

namespace Events.Domain.Entities
{
	public class Entity : IEntity
	{
		public Entity()
		{
		}

		[PrimaryKey, JsonProperty("id")]
		public virtual int Id { get; set; }
	}
}
