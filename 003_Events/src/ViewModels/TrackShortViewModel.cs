/*
 * Wraps a short track entity for list rows, exposing its id, name, color and the number of
 * sessions in the track. It has touch and untouch commands that toggle a highlight flag. Its show
 * command opens TrackViewModel for the same id. The track is either supplied by CreateForTrack or
 * loaded by id in Init, which MvvmCross reaches through ReloadFromBundle.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.DAL;
using Events.Domain.Entities;

namespace Events.ViewModels
{
	public class TrackShortViewModel : BaseConferenceViewModel
	{
		public const string RequestedByAdditional = "TrackViewModel";

		private int _reportsCount;
		private bool _isItemTouched;

		protected TrackShortEntity Track {
			get;
			set;
		}

		public int Id {
			get {
				return Track.Id;
			}
		}

		public string TrackTitle {
			get {
				return Track.Name;
			}

		}

		public string Color {
			get {
				return Track.Color;
			}
		}

		/// <summary>
		/// Exposed as text for binding. It stays 0 until Init has run.
		/// </summary>
		public string ReportsCount {
			get {
				return _reportsCount.ToString ();
			}
		}

		public bool IsItemTouched {
			get{
				return _isItemTouched;
			}
			set{
				_isItemTouched = value;
				RaisePropertyChanged (() => IsItemTouched);
			}
		}

		/// <summary>
		/// A new command is created on every read, wrapping ShowSelf.
		/// </summary>
		public ICommand ShowSelfCommand {
			get {
				return new MvxCommand(ShowSelf);
			}
		}

		public ICommand TrackItemTouch {
			get {
				return new MvxCommand(OnTouch);
			}
		}

		public ICommand TrackItemUntouch {
			get {
				return new MvxCommand(OnUntouch);
			}
		}

		private void ShowSelf()
		{
			// The tag lets the presenter tell requests coming from a track row apart from other
			// requests.
			var requestedBy = new MvxRequestedBy(MvxRequestedByType.NewStackNoAction, RequestedByAdditional);

			ShowViewModel<TrackViewModel>(
				new{trackId = Track.Id},
				null,
				requestedBy 
			);
		}

		public void OnTouch()
		{
			IsItemTouched = true;
		}

		public void OnUntouch(){
			IsItemTouched = false;
		}

		/// <summary>
		/// Track is set before Init, so the id lookup is skipped and -1 is never used to find a
		/// track. Only the reports count is computed.
		/// </summary>
		public static TrackShortViewModel CreateForTrack(TrackShortEntity track)
		{
			var result = new TrackShortViewModel ();
			result.Track = track;
			result.Init (-1);
			return result;
		}

		public void Init(int trackId)
		{
			// An already assigned track is kept, and only the reports count is recomputed.
			if (Track == null) {
				Track = Mvx.Resolve<ITrackAccessor> ().FindShortWithId (trackId);
			}
			_reportsCount = Mvx.Resolve<ISessionsAccessor> ().EventsCountForTrackId (Track.Id);
		}

		protected override void ReloadFromBundle(IMvxBundle state)
		{
			base.ReloadFromBundle(state);
			if (state == null) return;
			var data = state.Data;
			if (data == null) return;
			if (!data.Any()) return;
			try{
				// The first key's value is used whatever its name. For example, {"trackId":"7"}
				// gives Init(7), while a non-numeric value is ignored and leaves the track unset.
				var trackId = int.Parse(data[data.Keys.First()]);
				Init(trackId);
			}
			catch(FormatException){
			}
		}

		public override string Title {
			get {
				return Strings.Title_tracks;
			}
		}
	}
}
