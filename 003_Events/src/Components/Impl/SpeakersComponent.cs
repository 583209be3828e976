/*
 * Speakers menu entry read from the conference XML. The displayName and icon elements are optional
 * and fall back to the localized speakers title and the "speakers" icon. The segment image and the
 * speaker list screen are fixed, and no bundle is passed.
 */
using System;
using System.Xml.Serialization;

using Cirrious.MvvmCross.ViewModels;
using Events.ViewModels;

namespace Events.Components.Impl
{
    /// <summary>
    /// Shows SpeakerListViewModel; the configured display name and icon replace the defaults.
    /// </summary>
    [Component("Speakers")]
    public class SpeakersComponent : IUIComponent, IComponentWithCustomIcon
    {
        [XmlElement("displayName")]
        public string DisplayName { get; set; }

        string IComponent.Name
        {
            get { return DisplayName ?? Strings.MenuItem_Speakers; }
        }

        [XmlElement("icon")]
        public string DisplayIcon { get; set; }

        string IUIComponent.Icon
        {
            get { return DisplayIcon ?? "speakers"; }
        }

        string IUIComponent.SegmentImageName
        {
            get { return "ic_speakers"; }
        }

        MvxBundle IUIComponent.Bundle
        {
            // Null: the component adds no navigation parameters for the speaker list.
            get { return null; }
        }

        Type IUIComponent.ViewModelType
        {
            get { return typeof(SpeakerListViewModel); }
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
