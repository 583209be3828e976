/*
 * Exposes the schedule computed by the schedule calculator service to a timetable view, along with
 * small view models for locations and track rows. TimetableViewModel resolves the service when
 * constructed and reads the minute count and each list except FilteredTracks from Service.Schedule
 * on every get, so it keeps no copy and reflects the schedule the service holds at that moment.
 */
namespace Events
{
    using System;
    using System.Collections.Generic;
    using Events.Data.Domain;
    using Events.Domain.Entities;
    using Events.ViewModels;
    using Events.Services;
    using Events.Domain;
    using Events.Conference;
    using Cirrious.MvvmCross.ViewModels;

    public class TimetableViewModel : BaseConferenceViewModel
    {
        public TimetableViewModel()
        {
            // Resolved through the container rather than injected, so the service must be
            // registered before this view model is created.
            Service = Cirrious.CrossCore.Mvx.Resolve<IScheduleCalculatorService>();
        }

        private IScheduleCalculatorService Service { get; set; }

        public int Minutes
        {
            get { return Service.Schedule.Minutes; }
        }

        /// <summary>
        /// Unlike the other lists, this one is stored here and set by callers; it starts as null.
        /// </summary>
        public List<NewTrackViewModel> FilteredTracks { get; set; }

        public List<NewTrackViewModel> Tracks
        {
            get { return Service.Schedule.Tracks; }
        }

        public List<VisibleTrackViewModel> VisibleTracks
        {
            get { return Service.Schedule.VisibleTracks; }
        }

        public List<ScheduledViewModel> Events
        {
            get { return Service.Schedule.Events; }
        }

        public List<ScheduledViewModel> EventsAndVisibleTracks
        {
            get { return Service.Schedule.EventsAndVisibleTracks; }
        }

        public List<DayHeader> DayBreaks
        {
            get { return Service.Schedule.DayBreaks; }
        }

        public List<LocationViewModel> Locations
        {
            get { return Service.Schedule.Locations; }
        }
    }

    public class LocationViewModel
    {
        public LocationViewModel()
        {

        }

        public String Title { get; set; }

        public Int32 Position { get; set; }

        /// <summary>
        /// Copies Position and the entity's Name into a new view model; a null entity throws on the
        /// first property read.
        /// </summary>
        public static LocationViewModel CreateFromLocationEntity(LocationEntity entity)
        {
            return new LocationViewModel() { Position = entity.Position, Title = entity.Name };
        }
    }

    /// <summary>
    /// Both track view models differ from ScheduledViewModel only by setting Type to
    /// EventStyle.TrackEvent at construction.
    /// </summary>
    public class VisibleTrackViewModel : ScheduledViewModel
    {
        public VisibleTrackViewModel(IConference currentConference)
            : base(currentConference)
        {
            this.Type = EventStyle.TrackEvent;
        }
    }


    public class NewTrackViewModel : ScheduledViewModel
    {
        public NewTrackViewModel(IConference currentConference)
            : base(currentConference)
        {
            this.Type = EventStyle.TrackEvent;
        }
    }
}
