namespace Events.Data.Domain
{
    /// <summary>
    /// The values are set explicitly, so keep their numbers stable when adding styles.
    /// </summary>
    public enum EventStyle
    {
        None = -1,

        SessionEvent = 0,
        CommonEvent = 1,
        FillerEvent = 2,
        TrackEvent = 3,
        TrackHeader = 4,

        /// <summary>
        /// TypeCount is 5, the number of real styles; None is not counted.
        /// </summary>
        TypeCount,

        // Names the platform's views use for the same styles.
        Report = SessionEvent,
        Common = CommonEvent,
        VirtualEvent = CommonEvent,
        Filler = FillerEvent,
        Track = TrackEvent
    }
}
