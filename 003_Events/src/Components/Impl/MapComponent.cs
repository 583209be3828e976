/*
 * Describes a UI component registered under "Map" that opens MapViewModel. DisplayName and
 * DisplayIcon are read from XML. When they are absent, Name falls back to the localized map title
 * and Icon falls back to "aboutmap". The segment image is "ic_map", no bundle is passed, and
 * validation always succeeds.
 */
using System;
using Events.ViewModels;
using Cirrious.MvvmCross.ViewModels;
using System.Xml.Serialization;

namespace Events.Components.Impl
{
    [Component ("Map")]
    internal class MapComponent : IUIComponent, IComponentWithCustomIcon
    {
        public MapComponent()
        {
        }

        #region IComponentWithCustomIcon implementation
        [XmlElement ("displayName")]
        public string DisplayName { get; set;}

        string IComponent.Name
        {
            // Without a displayName element, the name is the same localized title that
            // MapViewModel shows.
            get { return DisplayName ?? Strings.Title_map; }
        }

        [XmlElement ("icon")]
        public string DisplayIcon { get; set;}

        string IUIComponent.Icon
        {
            // Without an icon element, the "aboutmap" image is used.
            get { return DisplayIcon ?? "aboutmap"; }
        }
        #endregion

        #region IUIComponent implementation

        string IUIComponent.SegmentImageName
        {
            get { return "ic_map"; }
        }

        MvxBundle IUIComponent.Bundle
        {
            get { return null; }
        }

        Type IUIComponent.ViewModelType
        {
            get { return typeof(MapViewModel); }
        }
        #endregion

        #region IComponent implementation

        public void InitComponent()
        {
        }

        public bool IsValid()
        {
            return true;
        }

        #endregion
    }
}
