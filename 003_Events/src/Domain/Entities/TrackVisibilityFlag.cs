/*
 * Flags for track visibility: a value of 3 shows both the description and the events, and 0 hides
 * the track.
 */
using System;

namespace Events.Domain.Entities
{
    [Flags]
    public enum TrackVisibilityFlag
    {
        VisibilityFlagHidden = 0,
        VisibilityFlagShowDescription = 1,
        VisibilityFlagShowEvents = 2
    }
}
