/*
 * Describes the "Browser" menu component, whose screen is MultiEventListViewModel. Its display
 * name and icon come from XML and may be left out, in which case fixed defaults are used. It needs
 * no set-up and always reports itself valid.
 */
using System;
using System.Xml.Serialization;
using Events.ViewModels;
using Events.Core;
using Events.DAL;
using Events.Utils;
using Cirrious.MvvmCross.ViewModels;

namespace Events.Components.Impl
{
    [Component("Browser")]
    class BrowserComponent : IUIComponent, IComponentWithCustomIcon
    {
        [XmlElement("displayName")]
        public string DisplayName { get; set; }

        string IComponent.Name
        {
            // With no displayName element, the name falls back to the Strings.MenuItem_browser
            // text.
            get { return DisplayName ?? Strings.MenuItem_browser; }
        }

        [XmlElement("icon")]
        public string DisplayIcon { get; set; }

        string IUIComponent.Icon
        {
            // With no icon element, the "web" icon is used.
            get { return DisplayIcon ?? "web"; }   
        }

        string IUIComponent.SegmentImageName
        {
            get { return "ic_web"; }
        }

        MvxBundle IUIComponent.Bundle
        {
            // No bundle is given, so the view model opens without parameters.
            get { return null; }
        }

        Type IUIComponent.ViewModelType
        {
            get { return typeof (MultiEventListViewModel); }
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
