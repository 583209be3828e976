/*
 * Describes the about screen as a UI component that opens AboutDescriptionViewModel. The optional
 * displayName and icon XML elements fall back to a localized menu string and a fixed icon name.
 * There is no bundle and nothing to initialize, and the component always reports itself valid.
 */
using System;
using System.Xml.Serialization;
using Cirrious.MvvmCross.ViewModels;
using Events.ViewModels;

namespace Events.Components.Impl
{
	[Component("AboutDescription")]
	class AboutDescriptionComponent : IUIComponent, IComponentWithCustomIcon
	{
		/// <summary>
		/// Both names are read by AboutDescriptionViewModel to look up its HTML and background
		/// resources in the conference resources.
		/// </summary>
		public const string HtmlFile = "about.html";
		public const string BackgroundImageFile = "about_background";

		[XmlElement("background")]
		public string BackgroundPath { get; set; }

		[XmlElement("displayName")] 
		public string DisplayName { get; set; }

		string IComponent.Name {
			get {
				return DisplayName ?? Strings.MenuItem_about;
			}
		}

		[XmlElement("icon")]
		public string DisplayIcon { get; set; }

		string IUIComponent.Icon {
			get {
				return DisplayIcon ?? "about";
			}
		}

		string IUIComponent.SegmentImageName {
			get{ return "ic_about"; }
		}

		MvxBundle IUIComponent.Bundle {
			get { return null; }
		}

		Type IUIComponent.ViewModelType {
			get { return typeof(AboutDescriptionViewModel); }
		}

		public void InitComponent ()
		{
		}

		public bool IsValid ()
		{
			return true;
		}
	}
}
