/*
 * Stores the link between a track and a location in the conference table "track_location". Id is
 * an auto-increment primary key that is also read from JSON "id".
 */
using Newtonsoft.Json;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using CrossTableAttribute = Cirrious.MvvmCross.Community.Plugins.Sqlite.TableAttribute;

namespace Events.Domain.Entities
{
    [ConferenceTable("track_location")]
    public class TrackToLocationRelation : Entity
    {
        public TrackToLocationRelation()
            : base()
        {
        }

        /// <summary>
        /// The JSON "id" maps onto the same primary key that SQLite auto-increments.
        /// </summary>
        [JsonProperty("id")]
        [AutoIncrement]
        [PrimaryKey]
        public override int Id { get; set; }

        public int TrackId { get; set; }

        public int LocationId { get; set;}

        public override string ToString ()
        {
            return string.Format ("id={0}, TrackId={1}, locationId={2}", Id, TrackId, LocationId);
        }
    }
}
