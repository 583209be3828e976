/*
 * Holds a computed rating for one session, keyed by a string Id, with the session referenced by
 * number.
 */
namespace Events.Data.Domain.Entities
{
    public sealed class SessionCalculatedRating
    {
        public SessionCalculatedRating()
        {
        }

        public string Id { get; set; }

        public float Rating { get; set; }

        public int SessionId { get; set; }
    }
}
