/*
 * Lists all tracks that have reports. Each one is wrapped through
 * TrackShortViewModel.CreateForTrack, and the list is loaded synchronously.
 */
using System.Linq;
using Cirrious.CrossCore;
using Events.DAL;

namespace Events.ViewModels
{
	public class TrackListViewModel : BaseListViewModel<TrackShortViewModel>
	{
		/// <summary>
		/// The factory is handed to the base class, so the accessor is only resolved when the base
		/// class runs it.
		/// </summary>
		public TrackListViewModel() 
			:base(
				() => Mvx.Resolve<ITrackAccessor>().AllWithReports().Select(TrackShortViewModel.CreateForTrack)
			)
		{ 
		}
			
		public override string Title {
			get {
				return Strings.Title_tracks;
			}
		}

		protected override bool IsAsync ()
		{
			return false;
		}
	}
}
