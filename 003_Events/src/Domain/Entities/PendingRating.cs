/*
 * A table row for a session rating queued locally, built from a SessionRating by copying its
 * session, user and rating values.
 */
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Events.Data.Domain.Entities;

namespace Events.Domain.Entities
{
    [ConferenceTable("PendingRating")]
    public class PendingRating : Entity
    {
        public PendingRating()
        {

        }

        /// <summary>
        /// Id is overridden so it can carry the SQLite primary-key and auto-increment attributes,
        /// while the value itself is still kept in the base Entity.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public override int Id
        {
            get
            {
                return base.Id;
            }
            set
            {
                base.Id = value;
            }
        }

        public string UserId { get; set; }

        public int SessionId { get; set; }

        public float Rating { get; set; }

        /// <summary>
        /// Id is not copied from the rating, so each queued row gets its own key from the table's
        /// auto-increment rather than reusing one.
        /// </summary>
        public static PendingRating CreateFromRating(SessionRating rating)
        {
            return new PendingRating
            {
                SessionId = rating.SessionId,
                UserId = rating.UserId,
                Rating = rating.Rating
            };
        }

        public override string ToString()
        {
            return string.Format("[PendingRating: UserId={0}, SessionId={1}, Rating={2}]", UserId, SessionId, Rating);
        }
    }
}
