/*
 * Groups several UI components under one segmented screen. Child components are collected through
 * AddSubcomponent. The group opens SegmentedViewModel and passes its own Id in the bundle. Its
 * name and optional icon are read from XML, and a missing icon falls back to the first child's
 * icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Events.PlatformBridge;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Events.IOC;
using Events.Logging;
using Events.Data.Domain;
using Events.DAL;
using Events.DAL.Repository;
using Events.DAL.Accessors.Interface;
using Cirrious.CrossCore;
using Events.DAL.Accessors;
using Events.Core;
using Events.ViewModels;
using Events.Utils;
using Events.Components;

namespace Events
{
    [Component("Segment")]
	public class SegmentComponent : IUIComponentGroup, IComponentWithCustomIcon
	{
		public SegmentComponent()
		{
			// The list starts empty, so AddSubcomponent and Icon work before any child is added.
			Subcomponents =  new List<IUIComponent>();
		}

		public override void AddSubcomponent(IUIComponent subComponent)
		{
			Subcomponents.Add(subComponent);
		}

		public override void InitComponent()
		{
		}
		
		public override Type ViewModelType
		{
			get
			{
				return typeof(SegmentedViewModel);
			}
		}
		
		public override Cirrious.MvvmCross.ViewModels.MvxBundle Bundle
		{
			get
			{
				// A new bundle is built on each read, carrying the group's Id under the "id" key.
				var result = new Cirrious.MvvmCross.ViewModels.MvxBundle ();
				result.Data ["id"] = Id;
				return result;
			}
		}

        [XmlElement("icon")]
        public string DisplayIcon { get; set; }

        public override string Icon
        {
            get
            {
                // Example: with no icon element and children whose icons are "a" and "b", the
                // result is "a"; with no icon and no children, it is an empty string.
                return this.DisplayIcon ?? (this.Subcomponents.Any() ? this.Subcomponents.First().Icon : string.Empty);
            }
        }

        [XmlElement("name")]
        public override string Name { get; set; }

        public override bool IsValid()
        {
            return true;
        }

        public override string SegmentImageName
        {
            get { return string.Empty; }
        }
	}
}
