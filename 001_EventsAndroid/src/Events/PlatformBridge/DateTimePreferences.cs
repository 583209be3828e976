/*
 * Maps the device's 24-hour clock setting to the app's HourFormat value, reading the system
 * setting through the application context on every access.
 */
using Android.Content;
using Android.Text.Format;
using Cirrious.CrossCore.Droid;
using Events.IOC;
using Events.PlatformBridge;

namespace Events.PlatformBridge
{
	[Implementation(Scope = Scope.PerContext)]
	internal sealed class DateTimePreferences : IDateTimePreferences
	{
		private readonly Context _context;

		public DateTimePreferences(IMvxAndroidGlobals androidGlobals)
		{
			_context = androidGlobals.ApplicationContext;
		}

		HourFormat IDateTimePreferences.HourFormat
		{
			get { return DateFormat.Is24HourFormat(_context) ? HourFormat.H24 : HourFormat.H12; }
		}
	}
}
