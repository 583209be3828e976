/*
 * Reports menu entry read from the conference XML. Without displayName or icon elements, it uses
 * the localized reports title and the "reports" icon. It opens the timetable screen with the fixed
 * "ic_reports" segment image and no parameters.
 */
using System;
using System.Xml.Serialization;

using Cirrious.MvvmCross.ViewModels;
using Events.ViewModels;

namespace Events.Components.Impl
{
    /// <summary>
    /// Shows TimetableViewModel; the configured display name and icon replace the defaults.
    /// </summary>
    [Component("Reports")]
    public class ReportsComponent : IUIComponent, IComponentWithCustomIcon
    {
        [XmlElement("displayName")]
        public string DisplayName { get; set; }

        string IComponent.Name
        {
            get { return DisplayName ?? Strings.Title_reports; }
        }

        [XmlElement("icon")]
        public string DisplayIcon { get; set; }

        string IUIComponent.Icon
        {
            get { return DisplayIcon ?? "reports"; }
        }

        string IUIComponent.SegmentImageName
        {
            get { return "ic_reports"; }
        }

        MvxBundle IUIComponent.Bundle
        {
            // Null: the component adds no navigation parameters for the timetable screen.
            get { return null; }
        }

        Type IUIComponent.ViewModelType
        {
            get { return typeof(TimetableViewModel); }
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
