using System;
using Cirrious.MvvmCross.ViewModels;
using Events.ViewModels;
using System.Xml.Serialization;

namespace Events.Components.Impl
{
    [Component("Image")]
    internal class ImageComponent : IUIComponent, IComponentWithCustomIcon
    {
        public ImageComponent()
        {
        }

        #region IComponentWithCustomIcon implementation
        [XmlElement ("displayName")]
        public string DisplayName { get; set;}

        /// <summary>
        /// Used as the component's name when displayName is missing from the XML.
        /// </summary>
        string IComponent.Name
        {
            get { return DisplayName ?? "TODO"; }
        }
        [XmlElement ("icon")]
        public string DisplayIcon { get; set; }

        string IUIComponent.Icon
        {
            get { return DisplayIcon ?? string.Empty; }
        }
        #endregion

        #region IUIComponent implementation

        string IUIComponent.SegmentImageName
        {
            get { return string.Empty; }
        }

        MvxBundle IUIComponent.Bundle
        {
            get { return null; }
        }

        Type IUIComponent.ViewModelType
        {
            // Navigating to this component shows a GalleryItem view model.
            get { return typeof(GalleryItem); }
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
