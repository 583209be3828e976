/*
 * UI component registered under the tag "Favorites" that opens FavoritesListViewModel. Its display
 * name and icon can be set from XML attributes and otherwise fall back to fixed defaults.
 */
using System;
using System.Xml.Serialization;

using Cirrious.MvvmCross.ViewModels;
using Events.ViewModels;

namespace Events.Components.Impl
{
    [ComponentAttribute("Favorites")]
    internal class FavoritesComponent : IUIComponent, IComponentWithCustomIcon
    {                        
        public FavoritesComponent()
        {
        }

        #region IUIComponent implementation

        /// <summary>
        /// ConferenceParser matches a node attribute against this XmlElement name, not the property
        /// name, so displayName="..." on the node sets this property.
        /// </summary>
        [XmlElement("displayName")]
        public string DisplayName { get; set; }

        string IComponent.Name
        {
            // Null means the node had no displayName attribute, so the localized title is used; an
            // empty string is kept as given.
            get { return DisplayName ?? Strings.Title_favorites; }
        }

        [XmlElement("icon")]
        public string DisplayIcon { get; set; }

        string IUIComponent.Icon
        {
            get { return DisplayIcon ?? "favorites"; }
        }

        string IUIComponent.SegmentImageName
        {
            get { return "ic_favorites"; }
        }

        MvxBundle IUIComponent.Bundle
        {
            get
            {
                return null;
            }
        }       

        Type IUIComponent.ViewModelType
        {
            get
            {
                return typeof(FavoritesListViewModel);
            }
        }

        public void InitComponent()
        {
        }

        /// <summary>
        /// Always true, so the parser always initializes and adds this component.
        /// </summary>
        public bool IsValid()
        {
            return true;
        }

        #endregion
    }
}
