/*
 * Base for services that show Alert fragments on whatever activity MvvmCross reports as on top.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Cirrious.CrossCore.Droid.Platform;
using Events.Logging;

namespace Events.Android.PlatformBridge.Alert
{
	internal abstract class BaseAlertService
	{
		private readonly IMvxAndroidCurrentTopActivity _topActivity;
		private readonly ILogger _logger;

		protected BaseAlertService( IMvxAndroidCurrentTopActivity topActivity, ILogger logger )
		{
			_topActivity = topActivity;
			_logger = logger;
		}

		protected Activity TopActivity
		{
			get { return _topActivity.Activity; }
		}

		/// <summary>
		/// With no top activity, the call is posted back onto the main looper with zero delay and
		/// retried, repeating until an activity is available. An activity that isn't a
		/// FragmentActivity only gets a warning logged, because Alert is shown through the support
		/// fragment manager.
		/// </summary>
		protected void ShowAlert( Alert alert )
		{
			var activity = _topActivity.Activity;
			if ( activity != null )
			{
					if ( activity is FragmentActivity )
					{
						var fragmentActivity = activity as FragmentActivity;
					alert.Show( fragmentActivity.SupportFragmentManager );
					}
					else
					{
						_logger.Warning( "Can show alert in fragmen activity only" );
					}
			}
			else
			{
			    using ( var handler = new Handler( Looper.MainLooper ) )
			    {
			        handler.PostDelayed( () => ShowAlert( alert ), 0 );
			    }
			}
		}
	}
}
