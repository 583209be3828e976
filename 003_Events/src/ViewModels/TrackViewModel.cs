/*
 * Extends the short track view model with the full track entity. It adds the description, the
 * track's sessions, its hosts and a time span computed from those sessions. Sessions and speakers
 * are fetched once on first read and cached. The start and end times are scanned from the sessions
 * on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.CrossCore.WeakSubscription;
using Events.DAL;
using Events.DataBindings;
using Cirrious.MvvmCross.ViewModels;
using Events.Domain.Entities;


namespace Events.ViewModels
{
	public class TrackViewModel : TrackShortViewModel
	{
		/// <summary>
		/// These sentinels mean "not yet computed". With no sessions they never change, so each
		/// read scans again and Duration is MinValue minus MaxValue.
		/// </summary>
		private DateTime _startTime = DateTime.MaxValue;
		private DateTime _endTime = DateTime.MinValue;
		private IObservableCollection<TimeTableItemViewModel> _events;
		private List<ContactViewModel> _speakers;

		private TrackEntity FullTrack {
			get {
				// This is null when the stored entity is only a TrackShortEntity.
				return (Track as TrackEntity);
			}
			set {
				Track = value;
			}
		}

		public new string TrackTitle {
			get {
				return FullTrack.Name;
			}
		}

		public string Description { 
			get{
				return FullTrack.Description;
			}
		}

		public bool HasReports { 
			get { 
				return Events != null && Events.Any ();
			} 
		}

		public bool HasImage {
			get{
				return false;
			}
		}

		public DateTime StartTime {
			get {
				if (_startTime == DateTime.MaxValue) {
					// For example, sessions 10:00–11:00 and 09:30–10:15 give a start of 09:30 and
					// an end of 11:00, so Duration is 1:30.
					foreach (var @event in Events) {
						if (@event.StartTime < _startTime) {
							_startTime = @event.StartTime;
						}
					}
				}
				return _startTime;
			}
		}

		public string Place {
			get {
				// Takes the first Place entry of the first session. The result is null when there
				// are no sessions or the first session has no Place entries.
				return Events.Select (e => e.Place.FirstOrDefault()).FirstOrDefault ();
			}
		}

		public DateTime EndTime {
			get {
				if (_endTime == DateTime.MinValue) {
					foreach (var @event in Events) {
						if (@event.EndTime > _endTime) {
							_endTime = @event.EndTime;
						}
					}
				}
				return _endTime;
			}
		}

		public TimeSpan Duration {
			get {
				return EndTime - StartTime;
			}
		}
			
		public IObservableCollection<TimeTableItemViewModel> Events {
			get { 
				if (_events == null)
				{
					// The session list is materialized once. Later changes to the store are not
					// seen by this instance.
					_events = new SimpleObservableCollection<TimeTableItemViewModel>(Mvx.Resolve<ISessionsAccessor>().AllForTrackId(FullTrack.Id).Select(TimeTableItemViewModel.CreateInstance).ToList());
				}
				return _events;
			}
		}

		public List<ContactViewModel> Speakers {
			get {
				if (_speakers == null)
				{
					_speakers = Mvx.Resolve<ITrackAccessor>().HostsForTrackWithId(FullTrack.Id).Select(ContactViewModel.CreateForSpeaker).ToList();
				}
				return _speakers;
			}
		}

		public static TrackViewModel CreateForTrack(TrackEntity track) {
			var result = new TrackViewModel ();
			result.FullTrack = track;
			result.Init (-1);
			return result;
		}

		public void UpdateFromOther(TrackViewModel other)
		{
			// Only the entity is replaced. Cached sessions, speakers and times stay as they were.
			FullTrack = other.FullTrack;
		}

		public override string Title {
			get {
				return Strings.Title_track;
			}
		}

		/// <summary>
		/// This hides the base Init, so calls through a TrackViewModel reference load the full
		/// entity and skip the reports count.
		/// </summary>
		public new void Init(int trackId)
		{
			if (FullTrack == null) {
				FullTrack = Mvx.Resolve<ITrackAccessor>().FindWithId(trackId);
			}
		}

		protected override void ReloadFromBundle(IMvxBundle state)
		{
			// The base override runs first and calls the base Init. That can store a short entity,
			// after which FullTrack reads null and the full entity is loaded below.
			base.ReloadFromBundle(state);
			if (state == null) return;
			var data = state.Data;
			if (data == null) return;
			if (!data.Any()) return;
			try{
				var trackId = int.Parse(data[data.Keys.First()]);
				Init(trackId);
			}
			catch(FormatException){
			}
		}
	}
}
