/*
 * Stores the link between a session and a location in the conference table "session_location",
 * with an auto-increment primary key.
 */
using Newtonsoft.Json;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using CrossTableAttribute = Cirrious.MvvmCross.Community.Plugins.Sqlite.TableAttribute;

namespace Events.Domain.Entities
{
    [ConferenceTable("session_location")]
    public class SessionToLocationRelation : Entity
    {
        public SessionToLocationRelation()
            : base()
        {
        }

        [PrimaryKey]
        [AutoIncrement]
        public override int Id { get; set; }

        public int SessionId { get; set; }

        public int LocationId { get; set;}

        public override string ToString ()
        {
            // Gives a short debug form, for example "id=3, sessionId=10, locationId=2".
            return string.Format ("id={0}, sessionId={1}, locationId={2}", Id, SessionId, LocationId);
        }
    }
}
