// Stand-in for Google Play services' availability check: present unless EVENTS_NO_PLAY_SERVICES=1; the error dialog is a plain host dialog.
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

		/// <summary>A dialog telling what is wrong, or null when the status is no error.</summary>
		public static Dialog GetErrorDialog(int errorCode, Activity activity, int requestCode)
		{
			if (errorCode == ConnectionResult.Success)
				return null;
			return new AlertDialog.Builder(activity)
				.SetTitle("Get Google Play services")
				.SetMessage("This app won't run without Google Play services, which are missing from your phone.")
				.Create();
		}
	}
}
