/*
 * Registers the attendees list as a UI component under the key "Attendees", opening
 * AttendeesListViewModel with no bundle and an empty segment image name. The display name and icon
 * can come from the displayName and icon XML elements, falling back to a localized string and to
 * "speakers".
 */
namespace Events.Components.Impl
{
    using Events.ViewModels;
    using System;
    using System.Xml.Serialization;

    [Component("Attendees")]
    public class AttendeesComponent : IUIComponent
    {
        public AttendeesComponent()
        {
        }

        public Type ViewModelType
        {
            get { return typeof(AttendeesListViewModel); }
        }

        public Cirrious.MvvmCross.ViewModels.MvxBundle Bundle
        {
            get { return null; }
        }

        [XmlElement("displayName")]
        public string DisplayName { get; set; }

        string IComponent.Name
        {
            // Only null triggers the fallback; an empty string from the XML is returned unchanged.
            get { return DisplayName ?? Strings.Segment_attendees; }
        }

        public void InitComponent()
        {
        }

        public bool IsValid()
        {
            return true;
        }

        public string SegmentImageName
        {
            get { return string.Empty; }
        }


        [XmlElement("icon")]
        public string DisplayIcon { get; set; }

        string IUIComponent.Icon
        {
            get { return DisplayIcon ?? "speakers"; }
        }
    }
}
