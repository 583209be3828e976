/*
 * Result of laying out a schedule: its interval and minute total, locations, tracks, visible
 * tracks, day headers and positioned events. Events and tracks also appear together in
 * EventsAndVisibleTracks. DayHeader carries the same X, Y, Width and Minutes fields as other
 * IScheduledEvent items, plus a title and time.
 */
using System;
using System.Collections.Generic;
using Events.Services.TimeCurvature;

namespace Events.Services
{
    public class Schedule
    {
        /// <summary>
        /// Every list starts empty so callers can add to it directly. VisibleTracks is the only one
        /// left null until it is assigned.
        /// </summary>
        public Schedule()
        {
            Locations = new List<LocationViewModel>();
            Tracks = new List<NewTrackViewModel>();
            DayBreaks = new List<DayHeader>();
            Events = new List<ScheduledViewModel>();
            EventsAndVisibleTracks = new List<ScheduledViewModel>();
        }

        public int Minutes { get; set; }

        public DateTimeInterval ScheduleInterval { get; set; }

        public List<VisibleTrackViewModel> VisibleTracks { get; set; }

        public List<LocationViewModel> Locations { get; set; }

        public List<NewTrackViewModel> Tracks { get; set; }

        public List<DayHeader> DayBreaks { get; set; }

        public List<ScheduledViewModel> Events { get; set; }

        public List<ScheduledViewModel> EventsAndVisibleTracks { get; set; }
    }

    /// <summary>
    /// Lets day breaks sit in the same layout as events through IScheduledEvent. Position, size and
    /// time are all assigned by the caller.
    /// </summary>
    public class DayHeader : IScheduledEvent
    {
        public DayHeader()
        {
        }

        public int Y { get; set; }        

        public int X { get; set; }       

        public int Width { get; set; }       

        public int Minutes { get; set; }

        public String Title { get; set; }

        public DateTime Time { get; set; }
    }
}
