/*
 * Mutable overlap markers on a favorite report. FavoritesListViewModel sets End on the earlier
 * session and Beginning on the later one when consecutive sessions overlap.
 */
namespace Events.ViewModels
{
    public class IntersectionFlags
    {
        public IntersectionFlags()
            : this(false, false, false) {}

        public IntersectionFlags(bool beginning, bool end, bool isIntersectedByLateEvent)
        {
            Beginning = beginning;
            End = end;
            IsIntersectedWithPreviousEvent = isIntersectedByLateEvent;
        }

        /// <summary>
        /// Intersects event beginning.
        /// </summary>
        public bool Beginning { get; set; }

        /// <summary>
        /// Intersects event ending.
        /// </summary>
        public bool End { get; set; }

        /// <summary>
        /// The overlap pass in FavoritesListViewModel never sets this, so it is changed only
        /// through the constructor or its setter.
        /// </summary>
        public bool IsIntersectedWithPreviousEvent { get; set; }
    }
}
