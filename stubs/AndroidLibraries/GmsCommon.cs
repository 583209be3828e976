// Stand-in for Google Play services' availability check: present unless EVENTS_NO_PLAY_SERVICES=1; it gives no error dialog of its own.
using System;
using Android.App;
using Android.Content;

namespace Android.Gms.Common
{
	public static class ConnectionResult
	{
		public const int Success = 0;
		public const int ServiceMissing = 1;
	}

	public static class GooglePlayServicesUtil
	{
		public static int IsGooglePlayServicesAvailable(Context context)
		{
			return Environment.GetEnvironmentVariable("EVENTS_NO_PLAY_SERVICES") == "1" ? ConnectionResult.ServiceMissing : ConnectionResult.Success;
		}

		/// <summary>Play services' own dialog leads to the Play Store, which this phone has not: there is none, and the caller shows its own.</summary>
		public static Dialog GetErrorDialog(int errorCode, Activity activity, int requestCode)
		{
			return null;
		}
	}
}
