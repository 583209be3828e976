/*
 * Handles the package-only OPEN_NOTIFICATION ordered broadcast at priority 0. On first delivery it
 * starts SplashScreenActivity in a new task. It then re-sends the same broadcast after 500 ms with
 * its extras, marked appStarted so the activity is launched only once per chain, and with a lower
 * retryCount. A higher-priority receiver that aborts the broadcast keeps it from arriving here,
 * which ends the chain.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;

namespace Events.Android.BroadcastReceivers
{
    [BroadcastReceiver(Exported = false)]
    [IntentFilter(new[] { "com.quasalia.events.OPEN_NOTIFICATION" }, Priority = 0)]
	internal sealed class FinalOpenNotificationReceiver : BroadcastReceiver
    {
        private const string LTAG = "FinalOpenNotificationReceiver";

        public override void OnReceive(Context context, Intent srcIntent)
        {
            var appStarted = srcIntent.GetBooleanExtra("appStarted", false);
            if (!appStarted)
            {
                Log.Debug(LTAG, "Launching application");
                // NewTask is needed because the receiver's context is not an activity; the main
                // action and launcher category start the app the way its launcher entry does.
                using (var launchIntent = new Intent(context, typeof(SplashScreenActivity)).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).AddFlags(ActivityFlags.NewTask))
                {
                    Log.Debug(LTAG, "ManualLauncherIntent: " + launchIntent);
                    context.StartActivity(launchIntent);
                }
            }

            // A first delivery without the extra counts as 20, and each re-send carries one less.
            // A delivery carrying 0 stops, so the chain re-sends at most 20 times, about 10
            // seconds in all.
            var retryCount = srcIntent.GetIntExtra("retryCount", 20);
            if (retryCount > 0)
            {
                Log.Debug(LTAG, "Broadcasting notification");
                using (var handler = new Handler())
                {
                    handler.PostDelayed(
                        () =>
                            context.SendOrderedBroadcast(
                                new Intent(srcIntent.Action)
                                    .SetPackage(context.PackageName)
                                    .PutExtras(srcIntent.Extras)
                                    .PutExtra("appStarted", true)
                                    .PutExtra("retryCount", retryCount - 1), null), 500);
                }
            }
        }
    }
}
