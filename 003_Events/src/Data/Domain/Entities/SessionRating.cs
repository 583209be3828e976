/*
 * Holds one user's rating of a session; ToString prints every field and shows "<null>" in place of
 * a missing Id or UserId.
 */
namespace Events.Data.Domain.Entities
{
    public sealed class SessionRating
    {
        public string Id { get; set; }

        public int SessionId { get; set; }

        public float Rating { get; set; }

        public string UserId { get; set; }

        public override string ToString()
        {
            return string.Format("[SessionRating: Id={0}, SessionId={1}, Rating={2}, UserId={3}]", Id ?? "<null>", SessionId, Rating, UserId ?? "<null>");
        }
    }
}
