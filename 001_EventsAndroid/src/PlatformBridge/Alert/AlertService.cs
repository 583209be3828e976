/*
 * Implements the platform alert service. Show puts a title-and-message alert with one OK button on
 * the top activity through the base class. ShowMessage shows a short colored toast-style dialog
 * for the given message type.
 */
using Android.Content;
using Android.OS;
using Cirrious.CrossCore.Droid.Platform;
using Events.IOC;
using Events.Logging;
using Events.PlatformBridge;

namespace Events.Android.PlatformBridge.Alert
{
	[Implementation( Scope = Scope.Local )]
	internal sealed class AlertService
		: BaseAlertService, IAlertService
	{
		public AlertService( IMvxAndroidCurrentTopActivity topActivity, ILogger logger )
			: base( topActivity, logger )
		{
		}

		void IAlertService.Show( string title, string message )
		{
			ShowAlert( new Alert( title, message ) );
		}

		void IAlertService.ShowMessage( string message, MessageType type )
		{
			var toast = new CustomToast( TopActivity, message, type );
			toast.Show();
		}
	}
}
