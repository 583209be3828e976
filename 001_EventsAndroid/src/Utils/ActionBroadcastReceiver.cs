/*
 * Broadcast receiver that hands every received intent and its context to the delegate given at
 * construction, so broadcasts can be handled with a lambda instead of a subclass.
 */
using Android.Content;

namespace Events.Android.Utils
{
	internal sealed class ActionBroadcastReceiver
		: BroadcastReceiver
	{
		private readonly ReceiveHandler _handler;
		public ActionBroadcastReceiver( ReceiveHandler handler )
		{
			_handler = handler;
		}

		public override void OnReceive( Context context, Intent intent )
		{
			_handler( context, intent );
		}

		public delegate void ReceiveHandler( Context context, Intent intent );
	}
}
