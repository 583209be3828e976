/*
 * Reads logo and menu styling from the attributes of one XML element on every property access,
 * with no caching. Missing attributes give null for strings and the link, and fixed defaults for
 * the flag, logo type and text color. Title requires its child element to exist.
 */
using System;
using System.Xml.Linq;
using Cirrious.CrossCore.UI;
using Events.Utils;

namespace Events.Components
{
	/// <summary>
	/// The XML-backed configuration of the logo component.
	/// </summary>
	internal sealed class ConferenceLogoXml : IConferenceLogo
	{
		private readonly XElement _settings;

		public ConferenceLogoXml(XElement settings)
		{
			_settings = settings;
		}

		#region Implementation of IConferenceLogo

		public string BackgroundUrl
		{
			get
			{
				var bgAttribute = _settings.Attribute("menuBackground");
				return bgAttribute == null ? null : bgAttribute.Value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this logo control is enabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				var enabledAttribute = _settings.Attribute("bravodorLogoEnabled");
				bool enabled;
				// A missing value, or any text other than "true" or "false" in any letter case,
				// leaves the logo enabled.
				return bool.TryParse(enabledAttribute == null ? null : enabledAttribute.Value, out enabled) ? enabled : true;
			}
		}

		public string IconUrl
		{
			get
			{
				var iconAttribute = _settings.Attribute("menuIcon");
				return iconAttribute == null ? null : iconAttribute.Value;
			}
		}

		/// <summary>
		/// Gets the value indicating what the content of the upper logo is.
		/// </summary>
		public ConferenceLogoType LogoType
		{
			get
			{
				var logoType = _settings.Attribute("menuUpperLogoType");

				int logoTypeIndex;
				// A missing or non-integer value gives the enum's default of 0. Any integer is
				// cast as it is, even one that no enum member defines.
				if (!int.TryParse(logoType == null ? null : logoType.Value, out logoTypeIndex))
				{
					logoTypeIndex = (int) default(ConferenceLogoType);
				}

				return (ConferenceLogoType) logoTypeIndex;
			}
		}

		public string MenuUpperLogoUrl
		{
			get
			{
				var urlAttribute = _settings.Attribute("menuUpperLogoUrl");
				return urlAttribute == null ? null : urlAttribute.Value;
			}
		}

		public Uri TargetLink
		{
			get
			{
				var targetLinkAttribute = _settings.Attribute("menuUpperLogoTarget");
				var value = targetLinkAttribute == null ? null : targetLinkAttribute.Value;

				Uri result = null;
				if (value != null)
				{
					// Relative or malformed values give null instead of throwing.
					return Uri.TryCreate(value, UriKind.Absolute, out result) ? result : null;
				}

				return result;
			}
		}

		/// <summary>
		/// Gets the color of the logo text scheme.
		/// </summary>
		public MvxColor TextColor
		{
			get
			{
				var menuTextColorAttribute = _settings.Attribute("menuColor");
				var text = menuTextColorAttribute == null ? null : menuTextColorAttribute.Value;

				MvxColor result = null;
				var parsed = text != null && ColorUtils.TryParseColor(text, out result);

				// Falls back to opaque white when the attribute is missing or ColorUtils cannot
				// parse it.
				return parsed ? result : new MvxColor(255, 255, 255, 255); // default value
			}
		}

		public string Title
		{
			// The ConferenceTitle child must exist; without it, Element returns null and reading
			// Value throws.
			get { return _settings.Element("ConferenceTitle").Value; }
		}

		#endregion
	}
}
