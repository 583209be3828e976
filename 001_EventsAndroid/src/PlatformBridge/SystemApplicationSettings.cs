/*
 * Reports platform application settings. HttpsEnabled returns true regardless of the injected app
 * settings.
 */
using System;
using Events.AppSettings;
using Events.IOC;
using Events.PlatformBridge;

namespace Events.Android.PlatformBridge
{
	[Implementation( Scope = Scope.Singletone )]
	internal sealed class SystemApplicationSettings
		: ISystemApplicationSettings
	{
		private readonly IAppSettings _appSettings;

		public SystemApplicationSettings(IAppSettings appSettings)
		{
			_appSettings = appSettings;
		}

		/// <summary>
		/// This is a constant, so HTTPS is reported as on whatever the app settings hold.
		/// </summary>
		Boolean ISystemApplicationSettings.HttpsEnabled { get { return true; } }
	}
}
