/*
 * Handles system time and time-zone change broadcasts by reaching the running app's MvvmCross
 * container. It makes the date-time service recompute its cached offset and sets the
 * TweetListNeedUpdate preference to true. If the container is not set up yet, it only logs.
 */
using Android.App;
using Android.Content;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.IoC;
using Events.Services;
using Events.PlatformBridge;
using BaseBroadcastReceiver = Android.Content.BroadcastReceiver;

namespace Events.Android
{
    [BroadcastReceiver]
    [IntentFilter(new[] {Intent.ActionTimeSet, Intent.ActionTimezoneChanged})]
    public class DateChangedBroadcastReceiver : BaseBroadcastReceiver
    {
        public override void OnReceive(global::Android.Content.Context context, global::Android.Content.Intent intent)
        {
            // The system creates this receiver, not the container, so services are read from the
            // static singleton; it is null before setup.
            IMvxIoCProvider ioc = MvxSingleton<IMvxIoCProvider>.Instance;
            global::Android.Util.Log.Debug("DateChangedBroadcastReceiver", $"ioc = {(ioc != null ? ioc.ToString() : "<null>")}");
            if (ioc != null)
            {
                global::Android.Util.Log.Debug("DateChangedBroadcastReceiver", "ioc resolved");
                IDateTimeService dateTime;
                IPreferences preferences;

                // Both services must resolve. If the first fails, the second is not tried and
                // nothing is changed.
                if (ioc.TryResolve(out dateTime) && ioc.TryResolve(out preferences))
                {
                    global::Android.Util.Log.Debug("DateChangedBroadcastReceiver", "IDateTimeService and IPreferences resolved");
                    dateTime.Reset();
                    preferences.PutPreference("TweetListNeedUpdate", true);
                }
                else
                {
                    global::Android.Util.Log.Debug("DateChangedBroadcastReceiver", "Failed to resolve IDateTimeService and AbstractPreferencesProvide");
                }
            }
        }
    }
}
