/*
 * Receives Android connectivity-change broadcasts and forwards each one to the app's reachability
 * service, so that service can refresh its status.
 */
using Android.App;
using Android.Content;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.IoC;
using Events.Net.Reachability;

namespace Events.Android.PlatformBridge
{
    [BroadcastReceiver]
    [IntentFilter(new[]{ "android.net.conn.CONNECTIVITY_CHANGE" })]
    internal sealed class NetworkChangeReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // If the MvvmCross IoC provider is not yet set, or no reachability service is
            // registered, the broadcast is ignored.
            IMvxIoCProvider iocProvider = MvxSingleton<IMvxIoCProvider>.Instance;
            if (iocProvider != null)
            {
                INetworkReachability reachability;
                if (iocProvider.TryResolve(out reachability))
                {
                    // The registered service must be a DroidReachability for this cast to succeed.
                    DroidReachability service = (DroidReachability)reachability;
                    service.NotifyStatusChanged();
                }
            }
        }
    }
}
