/*
 * Defines a segmented screen whose three segments are reports, favorites and what's on, in that
 * order.
 */
using Events.Components;

using Events.Components.Impl;
using Events.Domain.Entities;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;

namespace Events.ViewModels
{
	public class ScheduleViewModel : SegmentedViewModel
	{
		public override void Init ()
		{
			Segments.Add (new ReportsComponent ());
			Segments.Add (new FavoritesComponent ());
			Segments.Add (new WhatsOnComponent ());
			// The segments are added before base.Init, which turns each of them into a segment
			// item.
			base.Init ();
		}

		public ScheduleViewModel (Events.PlatformBridge.IPreferences preferences) 
			:base(preferences)
		{

		}

	}
}
