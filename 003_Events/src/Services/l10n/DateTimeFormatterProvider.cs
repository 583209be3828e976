/*
 * Creates a DateTimeFormatter for a format kind and culture. The pattern is looked up by the
 * kind's name in the TimeFormats resources for that culture. The hour style comes from the user's
 * preferences, and the DateTimeFormatInfo comes from a static cache shared by all instances.
 * Cached infos have capitalized day names and AM/PM designators fixed to "AM" and "PM".
 */
namespace Events.Services.l10n
{
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;
	using System.Resources;
	using IOC;
	using PlatformBridge;

	[Implementation(Scope = Scope.Prototype)]
	internal sealed class DateTimeFormatterProvider : IDateTimeFormatterProvider
	{
		private const string FormatResourceName = "Events.Services.l10n.TimeFormats";
		private readonly IDateTimePreferences _dateTimePreferences;
		private readonly ResourceManager _resourceManager;
		private static IDictionary<CultureInfo, DateTimeFormatInfo> _formatInfoByCultureMap = new Dictionary<CultureInfo, DateTimeFormatInfo>(); 

		public DateTimeFormatterProvider(IDateTimePreferences dateTimePreferences)
		{
			_dateTimePreferences = dateTimePreferences;
			_resourceManager = new ResourceManager(FormatResourceName, typeof(DateTimeFormatterProvider).GetTypeInfo().Assembly);
		}

		/// <summary>
		/// Double-checked cache lookup. The inner TryGetValue under the lock stops two threads from
		/// both adding the same culture, which would make Dictionary.Add throw.
		/// </summary>
		private static DateTimeFormatInfo GetFormatInfo(CultureInfo culture)
		{
			DateTimeFormatInfo result;
			if (!_formatInfoByCultureMap.TryGetValue(culture, out result))
			{
				lock (_formatInfoByCultureMap)
				{
					if (!_formatInfoByCultureMap.TryGetValue(culture, out result))
					{
						result = CreateNewFormatInfo(culture);
						_formatInfoByCultureMap.Add(culture, result);
					}
				}
			}
			return result;

		}

		private static DateTimeFormatInfo CreateNewFormatInfo(CultureInfo culture)
		{
			// Cloning the culture gives a writable copy, so the edits below do not touch the
			// caller's culture object.
			var info = DateTimeFormatInfo.GetInstance((CultureInfo)culture.Clone());
			info.DayNames = info.DayNames.Select(StringsExt.Capitalize).ToArray();
			info.AMDesignator = "AM";
			info.PMDesignator = "PM";
			return info;
		}

		#region Implementation of IDateTimeFormatterProvider

		IDateTimeFormatter IDateTimeFormatterProvider.GetFormatter(DateTimeFormatKind kind, CultureInfo cultureInfo)
		{
			var fmt = _resourceManager.GetString(kind.ToString(), cultureInfo);

			var formatter = new DateTimeFormatter(fmt, _dateTimePreferences.HourFormat, GetFormatInfo(cultureInfo));
			// This kind always drops the AM/PM suffix, whatever the hour preference.
			if (kind == DateTimeFormatKind.ScheduleEventTimeHack)
				formatter.IgnoreAPPMPreference = true;
			return formatter;

		}
		#endregion
	}
}
