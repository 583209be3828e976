/*
 * Describes a public UI component registered under "WhatsOn" that opens WhatsOnListViewModel. The
 * name and icon come from the XML displayName and icon elements. When these are missing, Name
 * falls back to the localized title and Icon to "whatson". The segment image is "ic_whats_on", no
 * bundle is passed, and IsValid always returns true.
 */
using System;
using Cirrious.MvvmCross.ViewModels;
using Events.ViewModels;
using System.Xml.Serialization;

namespace Events.Components.Impl
{
    [Component("WhatsOn")]
    public class WhatsOnComponent : IUIComponent, IComponentWithCustomIcon
    {
        public WhatsOnComponent()
        {
        }

        #region IComponentWithCustomIcon implementation
        [XmlElement ("displayName")]
        public string DisplayName { get; set;}

        string IComponent.Name
        {
            // A missing displayName gives the localized what's-on title.
            get { return DisplayName ?? Strings.Title_whatsOn; }
        }
        [XmlElement ("icon")]
        public string DisplayIcon { get; set; }

        string IUIComponent.Icon
        {
            get { return DisplayIcon ?? "whatson"; }
        }

        #endregion
        #region IUIComponent implementation

        string IUIComponent.SegmentImageName
        {
            get { return "ic_whats_on"; }
        }

        MvxBundle IUIComponent.Bundle
        {
            get { return null; }
        }

        Type IUIComponent.ViewModelType
        {
            // Selecting this component navigates to the what's-on list.
            get { return typeof(WhatsOnListViewModel); }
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
