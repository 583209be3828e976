/*
 * In-memory holder for one conference's settings. The Add methods fill lists of advanced settings,
 * service components and UI components, which are exposed as read-only views, alongside plain
 * display and layout properties. The lookups search these lists by component type or feature name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cirrious.CrossCore.UI;
using Events.Components;
using Events.Utils;

namespace Events.Conference
{
	internal sealed class SimpleConferenceSettings : IConferenceSettings
	{
		private string _conferenceColorString;
		/// <summary>
		/// The lists only grow, and adds never check for duplicates.
		/// </summary>
		private readonly IList<AdvancedSetting> _advancedSettings = new List<AdvancedSetting>();
		private readonly IList<IServiceComponent> _services = new List<IServiceComponent>();
		private readonly IList<IUIComponent> _uiComponents = new List<IUIComponent>();

		#region IConferenceSettings properties

		public IReadOnlyCollection<AdvancedSetting> AdvancedSettings
		{
			get { return _advancedSettings.AsReadonly(); }
		}

		public IReadOnlyCollection<IServiceComponent> Services
		{
			get { return _services.AsReadonly(); }
		}

		public IReadOnlyCollection<IUIComponent> UIComponents
		{
			get { return _uiComponents.AsReadonly(); }
		}

		#endregion

		#region IConferenceSettings methods

		public void AddSetting(AdvancedSetting setting)
		{
			_advancedSettings.Add(setting);
		}

		public void AddService(IServiceComponent service)
		{
			_services.Add(service);
		}

		public void AddUIComponent(IUIComponent uiComponent)
		{
			_uiComponents.Add(uiComponent);
		}

		public IUIComponent GetComponent(Type componentType)
		{
			// Matches the exact runtime type and returns the first match in insertion order, or
			// null if nothing matches.
			foreach (var component in _uiComponents)
			{
				if(component.GetType().Equals(componentType))
				{
					return component;
				}
			}

			return null;
		}

		/// <summary>
		/// A null feature name throws ArgumentNullException. Names are compared with ordinal,
		/// case-sensitive string equality.
		/// </summary>
		public IReadOnlyCollection<ComponentSetting> SettignsForFeature(string feature)
		{
			if(feature == null)
			{
				throw new ArgumentNullException("feature");
			}

			// The first advanced setting whose Name equals the feature wins. A match with null
			// Settings and no match at all both give an empty read-only collection.
			if(AdvancedSettings != null && AdvancedSettings.Any(setting => feature.Equals(setting.Name)))
			{
				return new ReadOnlyCollection<ComponentSetting>(AdvancedSettings.First(setting => feature.Equals(setting.Name)).Settings ?? new List<ComponentSetting>());
			}
			else
			{
				return new ReadOnlyCollection<ComponentSetting>(new List<ComponentSetting>());
			}
		}

		#endregion

		#region IConferenceSettings properties

		public string ConferenceColor
		{
			// Null, empty or whitespace-only values fall back to black, "#000000".
			get { return !string.IsNullOrWhiteSpace(_conferenceColorString) ? _conferenceColorString : "#000000"; }
			set { _conferenceColorString = value; }
		}

		public Cirrious.CrossCore.UI.MvxColor MenuTextColor
		{
			get;
			set;
		}

		public bool BravodorLogoEnabled
		{
			get;
			set;
		}

		public int LocalTimeOffset
		{
			get;
			set;
		}

		public bool InvertedTracks
		{
			get;
			set;
		}

		public bool HideImagesOnSchedule
		{
			get;
			set;
		}

		public IConferenceLogo Logo
		{
			get;
			set;
		}

		public string Title
		{
			get;
			set;
		}

		public string MenuLogoUrl
		{
			get;
			set;
		}

		public Uri MenuLogoTarget
		{
			get;
			set;
		}

		#endregion
	}
}
