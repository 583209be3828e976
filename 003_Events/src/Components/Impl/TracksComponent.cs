/*
 * Describes the tracks list as a UI component that opens TrackListViewModel. Its name falls back
 * to a localized menu string, and its icon and segment image fall back to empty strings. It
 * carries no bundle, and IsValid returns false.
 */
using System;
using System.Xml.Serialization;
using Cirrious.MvvmCross.ViewModels;
using Events.ViewModels;

namespace Events.Components.Impl
{
	[Component("Tracks")]
	class TracksComponent : IUIComponent, IComponentWithCustomIcon
	{
		[XmlElement("displayName")]
		public string DisplayName { get; set; }

		string IComponent.Name {
			get {
				return DisplayName ?? Strings.MenuItem_tracks;
			}
		}

		[XmlElement("icon")]
		public string DisplayIcon { get; set; }

		string IUIComponent.Icon {
			get {
				return DisplayIcon ?? string.Empty;
			}
		}

		string IUIComponent.SegmentImageName {
			get{ return string.Empty; }
		}

		MvxBundle IUIComponent.Bundle {
			get { return null; }
		}

		Type IUIComponent.ViewModelType {
			get { return typeof(TrackListViewModel); }
		}

		public void InitComponent ()
		{
		}

		public bool IsValid ()
		{
			return false;
		}
	}
}
