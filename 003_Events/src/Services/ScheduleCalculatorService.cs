/*
 * Builds a Schedule for the current conference from the location, session, track and time
 * curvature accessors, and caches it behind a lock. Calculate orders locations into columns and
 * groups sessions into conference-time days. It registers the gaps between days with a
 * TimeCurvatureCalculator, then converts every time into a vertical offset from half an hour
 * before the first day. Day headers, sessions and non-hidden tracks are laid out from those
 * offsets, and the lowest item bottom sets the schedule's total Minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;
using Events.Conference;
using Events.DAL;
using Events.DAL.Accessors;
using Events.Domain.Entities;
using Events.IOC;
using Events.Services.TimeCurvature;
using Events.Utils;

namespace Events.Services
{
    /// <summary>
    /// Lays out the current conference's timetable grid: one column per location (by Position),
    /// rows in minutes from the schedule's start as the time curvature scales them. The nights
    /// between days take no height, and each day starts with room for its header. The schedule is
    /// computed on first read and kept until Reset.
    /// </summary>
    [Implementation(Lazy = true, Scope = Scope.Singleton)]
    public class ScheduleCalculatorService : IScheduleCalculatorService
    {
        /// <summary>
        /// Height, in minutes, of the day header above each day's first item.
        /// </summary>
        private const int DayHeaderMinutes = 30;

        /// <summary>
        /// Colour of an item whose session or track has none.
        /// </summary>
        private const string DefaultColor = "#9E9E9E";

        /// <summary>
        /// Guards _schedule. Calculate runs while the lock is held, so a reader during calculation
        /// waits and Reset cannot clear a half-built schedule.
        /// </summary>
        private readonly object _lock = new object();
        private readonly IConferenceManager _conferenceManager;
        private Schedule _schedule;

        public ScheduleCalculatorService(IConferenceManager conferenceManager)
        {
            _conferenceManager = conferenceManager;
        }

        public Schedule Schedule
        {
            get
            {
                lock (_lock)
                {
                    return _schedule ?? (_schedule = Calculate(_conferenceManager.CurrentConference));
                }
            }
        }

        public void Reset()
        {
            lock (_lock)
            {
                _schedule = null;
            }
        }

        public void Precalculate()
        {
            // Reading the property forces the calculation, so it can be done ahead of the first
            // view.
            var unused = Schedule;
        }

        private static Schedule Calculate(IConference conference)
        {
            var schedule = new Schedule { VisibleTracks = new List<VisibleTrackViewModel>() };

            var locations = Mvx.Resolve<ILocationAccessor>().All().OrderBy(l => l.Position).ToList();
            schedule.Locations = locations.Select(LocationViewModel.CreateFromLocationEntity).ToList();

            var sessions = Mvx.Resolve<ISessionsAccessor>().All().OrderBy(s => s.RealStartTimeUtc).ToList();
            var tracks = Mvx.Resolve<ITrackAccessor>().All()
                .Where(t => t.StartTimeUtc.HasValue && t.EndTimeUtc.HasValue && t.VisibilityFlag != TrackVisibilityFlag.VisibilityFlagHidden)
                .ToList();

            // With no columns or no sessions there are no days, so the schedule goes back with
            // only its locations and an empty visible-track list.
            if (locations.Count == 0 || sessions.Count == 0)
            {
                return schedule;
            }

            // Days in the conference's time zone, each from its first start to its last end.
            var days = sessions
                .GroupBy(s => s.RealStartTimeUtc.ToConferenceTimeZone().Date)
                .OrderBy(g => g.Key)
                .Select(g => new DateTimeInterval(g.Min(s => s.RealStartTimeUtc).ToConferenceTimeZone(), g.Max(s => s.RealEndTimeUtc).ToConferenceTimeZone()))
                .ToList();

            var headerTime = TimeSpan.FromMinutes(DayHeaderMinutes);
            // The grid starts one header height before the first day, so the first header sits at
            // offset zero.
            var start = days[0].Beginning - headerTime;
            schedule.ScheduleInterval = days.Aggregate((a, b) => a.Union(b));

            var calculator = new TimeCurvatureCalculator(conference);
            for (var i = 1; i < days.Count; i++)
            {
                // The night before a day, up to the room for its header.
                var nightEnd = days[i].Beginning - headerTime;
                // Example: a day ending at 18:00 and the next starting at 09:00 give a break from
                // 18:00 to 08:30. Days that overlap or reach into the header room add none.
                if (days[i - 1].End < nightEnd)
                {
                    calculator.AddDayBreak(new DateTimeInterval(days[i - 1].End, nightEnd));
                }
            }
            calculator.LoadTimeIntervals(Mvx.Resolve<ITimeCurvatureAccessor>());

            // Height from the grid start to a time, at scale 1, rounded to a whole number. Every Y
            // and Minutes below comes from it, so breaks and curvature intervals apply to all
            // items alike.
            Func<DateTime, int> offset = time => (int)Math.Round(calculator.CalculateHeightInPixels(start, time, 1f));

            foreach (var day in days)
            {
                // Each header fills the 30 minutes before its day across all columns. With no
                // curvature in that stretch, it gets Minutes 30.
                var y = offset(day.Beginning - headerTime);
                schedule.DayBreaks.Add(new DayHeader
                {
                    X = 0,
                    Width = locations.Count,
                    Y = y,
                    Minutes = offset(day.Beginning) - y,
                    Title = day.Beginning.ToDayOfWeekDayAndMonth(),
                    Time = day.Beginning.Date
                });
            }

            foreach (var session in sessions)
            {
                var item = new ScheduledViewModel(conference)
                {
                    Type = session.Style,
                    Id = session.Id,
                    Title = session.Title,
                    Color = session.Color ?? DefaultColor,
                    Speakers = session.SpeakersList,
                    Image = session.Image,
                    ImageFile = session.ImageFile,
                    Icon = session.Icon,
                    IsFavorite = conference.IdStorage.ContainsIdForKey(session.Id, IdStorageKeys.FavoriteKey)
                };
                var begin = session.RealStartTimeUtc.ToConferenceTimeZone();
                var end = session.RealEndTimeUtc.ToConferenceTimeZone();
                item.Time = begin.ToShortTime() + " - " + end.ToShortTime();
                // Sessions were sorted by start, so Events keeps start-time order.
                Place(item, session.LocationList, locations, offset(begin), offset(end));
                schedule.Events.Add(item);
            }

            foreach (var track in tracks)
            {
                var item = new NewTrackViewModel(conference) { Id = track.Id, Title = track.Name, Color = track.Color ?? DefaultColor, Speakers = new List<ContactEntity>() };
                // Each track yields two view models with the same placement: one for Tracks, one
                // for VisibleTracks and the combined list.
                var visible = new VisibleTrackViewModel(conference) { Id = track.Id, Title = track.Name, Color = item.Color, Speakers = item.Speakers };
                var begin = track.StartTimeUtc.Value.ToConferenceTimeZone();
                var end = track.EndTimeUtc.Value.ToConferenceTimeZone();
                Place(item, track.LocationList, locations, offset(begin), offset(end));
                Place(visible, track.LocationList, locations, offset(begin), offset(end));
                schedule.Tracks.Add(item);
                schedule.VisibleTracks.Add(visible);
            }

            schedule.EventsAndVisibleTracks.AddRange(schedule.Events);
            schedule.EventsAndVisibleTracks.AddRange(schedule.VisibleTracks);
            // The largest Y + Minutes over sessions and tracks; day headers are not counted.
            schedule.Minutes = schedule.Events.Concat(schedule.Tracks).Max(e => e.Y + e.Minutes);

            return schedule;
        }

        /// <summary>
        /// Spans the columns from the item's first to its last location; an item with no known
        /// location spans them all.
        /// </summary>
        private static void Place(ScheduledViewModel item, List<LocationEntity> itemLocations, List<LocationEntity> locations, int top, int bottom)
        {
            // Positions of the item's locations among the columns. A location not among them gives
            // -1 and is dropped, and a null list counts as empty.
            var columns = (itemLocations ?? new List<LocationEntity>())
                .Select(l => locations.FindIndex(c => c.Id == l.Id))
                .Where(c => c >= 0)
                .ToList();

            item.X = columns.Count > 0 ? columns.Min() : 0;
            // Example: columns A, B, C, D and an item in B and D give X 1 and Width 3, so the item
            // also covers C. IsEventLast is true because 1 + 3 equals 4.
            item.Width = columns.Count > 0 ? columns.Max() - item.X + 1 : locations.Count;
            item.Y = top;
            item.Minutes = bottom - top;
            item.IsEventLast = item.X + item.Width == locations.Count;
        }
    }
}
