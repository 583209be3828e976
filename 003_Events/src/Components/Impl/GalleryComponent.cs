/*
 * Describes the gallery menu component, registered as "Gallery", which opens GalleryViewModel with
 * no bundle; its XML displayName and icon, when absent, fall back to Strings.MenuItem_afterparty
 * and the "gallery" icon key.
 */
using System;
using System.Xml.Serialization;
using Cirrious.MvvmCross.ViewModels;
using Events.ViewModels;

namespace Events.Components.Impl
{

	[Component("Gallery")]
	internal class GalleryComponent : IUIComponent, IComponentWithCustomIcon
	{

		public string Name { get { return DisplayName ?? Strings.MenuItem_afterparty; } }

		public Type ViewModelType { get { return typeof (GalleryViewModel); }}

		public MvxBundle Bundle { get { return null; } }

		[XmlElement("displayName")]
		public string DisplayName { get; set; }

		public void InitComponent()
		{}

		string IUIComponent.Icon { get { return DisplayIcon ?? "gallery"; } }

		[XmlElement("icon")]
		public string DisplayIcon { get; set; }

		public string SegmentImageName { get { return "none"; } }

		/// <summary>
		/// Accepts every configuration.
		/// </summary>
		public bool IsValid()
		{
			return true;
		}

	}
	
}
