/*
 * Registers the receiver for cloud-messaging registration, message and retry broadcasts, which the
 * PushSharp base class hands to PushHandlerService.
 */
using Android.App;
using Android.Content;
using PushSharp.Client;

[assembly: UsesPermission(Name = "com.google.android.c2dm.permission.RECEIVE")]

namespace Events.Android.Services.PushNotifications
{
    [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
    [IntentFilter(
        new[] { "com.google.android.c2dm.intent.RECEIVE" },
        Categories = new[] { "@PACKAGE_NAME@" })]
    [IntentFilter(
        new[] { "com.google.android.c2dm.intent.REGISTRATION" },
        Categories = new[] { "@PACKAGE_NAME@" })]
    [IntentFilter(
        new[] { "com.google.android.gcm.intent.RETRY" },
        Categories = new[] { "@PACKAGE_NAME@" })]
    public class PushHandlerBroadcastReceiver : PushHandlerBroadcastReceiverBase<PushHandlerService>
    {
        // Google Project Number
        public static string[] SENDER_IDS = new[] { "YOUR_GCM_SENDER_ID" };
    }
}
