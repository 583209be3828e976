/*
 * Memory checks: IsDeviceSlow compares the runtime's maximum heap against a 60 MB limit, and
 * GetAvaliableMemoryBytes asks ActivityManager for the memory the system reports as available.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
// ReSharper disable RedundantUsingDirective
using Android.Widget;
// ReSharper restore RedundantUsingDirective
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Java.Lang;

namespace Events.Android.Utils
{
	public static class DeviceUtils
	{
		private const long LowMemoryThreshold = 60 * 1024 * 1024; // 60 megabytes

		public static bool IsDeviceSlow {
			get
			{
				var maxMemory = Runtime.GetRuntime().MaxMemory();

				// A heap limit of exactly 60 MB (62,914,560 bytes) still counts as slow.
				return maxMemory <= LowMemoryThreshold;
			}
		}

		public static long GetAvaliableMemoryBytes()
		{
			var memoryInfo = new ActivityManager.MemoryInfo();
			var activityManager = (ActivityManager)Application.Context.GetSystemService(Context.ActivityService);

			activityManager.GetMemoryInfo(memoryInfo);

			return memoryInfo.AvailMem;
		}
	}
}
