/*
 * Registers an internal UI component under the key "MintAttendees" that opens
 * MintAttendeesViewModel with no bundle and an empty segment image name. Name is a public member
 * here, returning the XML displayName or a localized menu string.
 */
namespace Events.Components.Impl
{
    using Events.ViewModels;
    using System;
    using System.Xml.Serialization;

    [Component("MintAttendees")]
    internal class MintAttendeesComponent : IUIComponent
    {
        public MintAttendeesComponent()
        {
        }

        public Type ViewModelType
        {
            get { return typeof(MintAttendeesViewModel); }
        }

        public Cirrious.MvvmCross.ViewModels.MvxBundle Bundle
        {
            get { return null; }
        }

        [XmlElement("displayName")]
        public string DisplayName { get; set; }

        public string Name
        {
            get { return DisplayName ?? Strings.MenuItem_mintAttendees; }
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
            // Uses the same "speakers" fallback icon as the attendees component when no icon
            // element is given.
            get { return DisplayIcon ?? "speakers"; }
        }
    }
}
