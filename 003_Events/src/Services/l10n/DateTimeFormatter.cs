/*
 * Formats dates with a base pattern adjusted to the user's 12- or 24-hour preference. The
 * formatter passes itself as the format provider, so DateTime.ToString uses the DateTimeFormatInfo
 * it was given.
 */
namespace Events.Services.l10n
{
	using System;
	using System.Globalization;
	using PlatformBridge;

	internal class DateTimeFormatter : IDateTimeFormatter, IFormatProvider
	{
		private readonly string _baseFormat;
		private readonly HourFormat _hourFormat;
		private readonly DateTimeFormatInfo _formatInfo;

		public DateTimeFormatter(string baseFormat, HourFormat hourFormat, DateTimeFormatInfo timeFormatInfo)
		{
			_baseFormat = baseFormat;
			_hourFormat = hourFormat;
			_formatInfo = timeFormatInfo;
		}

		#region Implementation of IDateTimeFormatter

		string IDateTimeFormatter.Format(DateTime dateTime)
		{
			return dateTime.ToString(ReplaceHourHormat(_baseFormat), this);
		}

		object IFormatProvider.GetFormat(Type formatType)
		{
			// Returns the stored info only when asked for its exact type, and null otherwise.
			return _formatInfo.GetType().Equals(formatType) ? _formatInfo : null;
		}
		#endregion

		private string ReplaceHourHormat(string srcFormat)
		{
			string format;
			switch (_hourFormat)
			{
				case HourFormat.H12:
					format = srcFormat.Replace('H', 'h');
					// For example, "H:mm" becomes "h:mm tt". A pattern with no hour gets no
					// designator, and IgnoreAPPMPreference suppresses it entirely.
					if (format.IndexOf('h') != -1 && !IgnoreAPPMPreference)
						format += " tt";
					break;
				case HourFormat.H24:
					format = srcFormat.Replace('h', 'H');
					break;
				default:
					format = srcFormat;
					break;
			}
			return format;
		}

		public bool IgnoreAPPMPreference { get; set; }
	}

}
