/*
 * Forwards each received broadcast to a Handler as a Message holding the intent's extras under
 * "extras" and its action under "action". The Handler processes it on its own looper. With
 * abortOnreceive set, it first aborts the ordered broadcast so that lower-priority receivers miss
 * it.
 */
using Android.Content;
using Android.OS;

namespace Events.Android.BroadcastReceivers
{
    internal sealed class ProxyReceiver : BroadcastReceiver
    {
        public const string KeyExtras = "extras";
        public const string KeyAction = "action";

        private readonly Handler _handler;
        private readonly bool _abortOnreceive;

        public ProxyReceiver(Handler handler, bool abortOnreceive)
        {
            _handler = handler;
            _abortOnreceive = abortOnreceive;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            if (_abortOnreceive)
                InvokeAbortBroadcast();

            var msg = new Message();
            msg.Data = new Bundle();
            msg.Data.PutBundle(KeyExtras, intent.Extras);
            msg.Data.PutString(KeyAction, intent.Action);
            _handler.SendMessage(msg);
        }
    }
}
