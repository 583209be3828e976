/*
 * Describes the favorite-attendees segment: its display name and icon can come from XML elements,
 * each with a built-in fallback, and the segment opens FavoriteAttendeesListViewModel with no
 * bundle.
 */
using System.Xml.Serialization;
using Cirrious.MvvmCross.ViewModels;
using Events.ViewModels;

namespace Events.Components.Impl
{
    [Component("FavoriteAttendees")]
    class FavoriteAttendeesComponent : IUIComponent, IComponentWithCustomIcon
    {
        [XmlElement("displayName")]
        public string DisplayName { get; set; }

        string IComponent.Name
        {
            // Only a null name falls back to the localized favorites string; an empty name from
            // XML is kept as it is.
            get { return DisplayName ?? Strings.Segment_attendees_favorites; }
        }

        [XmlElement("icon")]
        public string DisplayIcon { get; set; }

        string IUIComponent.Icon
        {
            get { return DisplayIcon ?? "speakers"; }
        }

        string IUIComponent.SegmentImageName
        {
            get { return string.Empty; }
        }


        public MvxBundle Bundle
        {
            get { return null; }
        }


        public System.Type ViewModelType
        {
            get { return typeof(FavoriteAttendeesListViewModel); }
        }

        public void InitComponent()
        {
        }

        public bool IsValid()
        {
            // Nothing is checked, so the component is valid in every case.
            return true;
        }
    }
}
