using System;
using Android.Views;

namespace Events.Android.Utils
{
	public sealed partial class RateDialog
	{
		/// <summary>
		/// How long the chosen rating stays highlighted before the dialog closes.
		/// </summary>
		private const Int32 _closeAfterRateDelayMs = 300;

		/// <summary>
		/// A tap outside the rate bar closes the dialog without rating.
		/// </summary>
		private void OnBackgroundClick( Object sender, EventArgs e )
		{
			lock ( _clickSynchronizator )
			{
				if ( _closeRequested )
					return;
				_closeRequested = true;
			}
			_dialog.Dismiss();
		}

		/// <summary>
		/// Only the first rating counts: it is highlighted, reported through RateButtonClicked,
		/// and the dialog closes shortly after. The rating is the button's numeric Tag.
		/// </summary>
		private void OnRateButtonClicked( Object sender, EventArgs e )
		{
			lock ( _clickSynchronizator )
			{
				if ( _closeRequested )
					return;
				_closeRequested = true;
			}

			Single rating;
			Single.TryParse( ( (View)sender ).Tag.ToString(), out rating );
			SetRating( rating );

			var eventHandler = RateButtonClicked;
			if ( eventHandler != null )
			{
				eventHandler( this, new RateButtonClickedEventArgs( rating ) );
			}

			_handler.PostDelayed( () => _dialog.Dismiss(), _closeAfterRateDelayMs );
		}
	}
}
