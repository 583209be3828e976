/*
 * Segmented screen whose Init adds three segments, the about description, the map and the indoor
 * map, in that order, before the base Init runs with them in place.
 */
using Events.Conference;
using Events.DAL.Accessors.Interface;
using Events.PlatformBridge;
using Events.Components.Impl;
using Events.DAL.Repository;
using Events.Domain.Entities;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using Events.Components;

namespace Events.ViewModels
{
    public sealed class AboutWithMapsViewModel : SegmentedViewModel
    {
		public AboutWithMapsViewModel(IPreferences preferences)
			: base(preferences)
		{
		}

		public override void Init()
		{
			Segments.Add(new AboutDescriptionComponent());

			Segments.Add(new MapComponent());
			Segments.Add(new IndoorMapComponent());

			base.Init();
		}
    }
}
