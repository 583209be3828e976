/*
 * Documents menu entry read from the conference XML. The displayName and icon elements are
 * optional and fall back to the localized menu title and the "documents" icon. The segment image
 * and the target screen are fixed, and the component passes no bundle.
 */
using System;
using System.Xml.Serialization;

using Cirrious.MvvmCross.ViewModels;
using Events.ViewModels;

namespace Events.Components.Impl
{
    /// <summary>
    /// Shows DocumentListViewModel; the configured display name and icon replace the defaults.
    /// </summary>
    [Component("Documents")]
    public class DocumentsComponent : IUIComponent, IComponentWithCustomIcon
    {
        [XmlElement("displayName")]
        public string DisplayName { get; set; }

        string IComponent.Name
        {
            get { return DisplayName ?? Strings.MenuItem_documents; }
        }

        [XmlElement("icon")]
        public string DisplayIcon { get; set; }

        string IUIComponent.Icon
        {
            get { return DisplayIcon ?? "documents"; }
        }

        string IUIComponent.SegmentImageName
        {
            get { return "ic_documents"; }
        }

        MvxBundle IUIComponent.Bundle
        {
            // Null: the component adds no navigation parameters for this screen.
            get { return null; }
        }

        Type IUIComponent.ViewModelType
        {
            get { return typeof(DocumentListViewModel); }
        }

        public void InitComponent()
        {
        }

        /// <summary>
        /// Every instance passes, since both configurable values have defaults.
        /// </summary>
        public bool IsValid()
        {
            return true;
        }
    }
}
