/*
 * Registers the indoor map as an internal UI component under the key "IndoorMap", opening
 * IndoorMapViewModel with the segment image "ic_indoormap" and a navigation bundle. The name and
 * icon come from XML when present, otherwise from a localized title and "indoormap".
 */
namespace Events.Components.Impl
{
    using Cirrious.MvvmCross.ViewModels;
    using Events.ViewModels;
    using System;
    using System.Xml.Serialization;

    [Component("IndoorMap")]
    internal class IndoorMapComponent : IUIComponent
    {
        public IndoorMapComponent()
        {
        }

        [XmlElement("displayName")]
        public string DisplayName { get; set; }

        string IComponent.Name
        {
            get { return DisplayName ?? Strings.Title_indoor_map; }
        }

        [XmlElement("icon")]
        public string DisplayIcon { get; set; }

        string IUIComponent.Icon
        {
            get { return DisplayIcon ?? "indoormap"; }
        }


        string IUIComponent.SegmentImageName
        {
            get { return "ic_indoormap"; }
        }

        MvxBundle IUIComponent.Bundle
        {
            get
            {
                // A new bundle is built on every get, so no caller shares an instance; the flag is
                // passed as the text "False" because bundle entries are strings.
                return new MvxBundle()
                {
                    Data =
                    {
                        {"pagging_enabled", Boolean.FalseString }
                    }
                };
            }
        }

        Type IUIComponent.ViewModelType
        {
            get { return typeof(IndoorMapViewModel); }
        }




        public void InitComponent()
        {

        }

        public bool IsValid()
        {
            return true;
        }
    }

}
