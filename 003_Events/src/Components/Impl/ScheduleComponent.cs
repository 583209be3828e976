/*
 * Registers an internal UI component under the key "Schedule" that opens ScheduleViewModel with no
 * bundle and an empty segment image name. Without a displayName element, Name falls back to the
 * localized MenuItem_reports string, and the icon falls back to "schedule".
 */
namespace Events.Components.Impl
{
    using Events.ViewModels;
    using System;
    using System.Xml.Serialization;

    [Component("Schedule")]
    internal class ScheduleComponent : IUIComponent
    {
        public ScheduleComponent()
        {
        }

        public Type ViewModelType
        {
            get { return typeof(ScheduleViewModel); }
        }

        public Cirrious.MvvmCross.ViewModels.MvxBundle Bundle
        {
            get { return null; }
        }

        [XmlElement("displayName")]
        public string DisplayName { get; set; }

        public string Name
        {
            get { return DisplayName ?? Strings.MenuItem_reports; }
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
            get { return DisplayIcon ?? "schedule"; }
        }
    }
}
