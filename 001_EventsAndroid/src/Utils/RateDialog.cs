/*
 * Full-screen transparent rating dialog whose layout is inflated through MvvmCross bindings and
 * holds a row of numbered rating buttons. CreateAndShowDialog builds the dialog, wraps it and
 * shows it. The wrapper wires each button to its click handler and raises Closed when the dialog
 * is dismissed. SetTitle, SetRating and ExtendTouchAreasForButtons post their view changes to a
 * Handler on the main looper.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Events.Services;

namespace Events.Android.Utils
{
	public sealed partial class RateDialog
		: IDisposable
	{
		private const String LTAG = "RateDialog";

		private Boolean _closeRequested = false;

		private volatile Object _clickSynchronizator = new Object();

		/// <summary>
		/// Drawables for an unselected rating button and for the button matching the current
		/// rating.
		/// </summary>
		private static readonly Int32 _rateButtonBackgroundClear = Resource.Drawable.ratebox_btn;
		private static readonly Int32 _rateButtonBackgroundRated = Resource.Drawable.ratebox_btn_rated;

		private View _view;
		private Dialog _dialog;
		private Handler _handler;

		/// <summary>
		/// Buttons are wired once here. The dismiss subscription is what turns a dismissal into the
		/// Closed event.
		/// </summary>
		private RateDialog( View view, Dialog dialog, Handler handler )
		{
			_view = view;
			_dialog = dialog;
			_handler = handler;

			SetupRateButtons( _view );
			_view.Click += OnBackgroundClick;

			_dialog.DismissEvent += OnDialogDismissed;


			var rateButtons = view.FindViewById<ViewGroup>(Resource.Id.ratebarView);

			// A no-op click handler makes the rate bar clickable. A tap on it between buttons is
			// then consumed by the bar instead of reaching the background view's click handler.
			rateButtons.Click += ( sender, e ) => { };            
		}

		public sealed class RateButtonClickedEventArgs
			: EventArgs
		{
			public RateButtonClickedEventArgs(Single value)
			{
				RatingValue = value;
			}

			public Single RatingValue { get; private set; }
		}

		public event EventHandler<RateButtonClickedEventArgs> RateButtonClicked;
		public event EventHandler Closed;

		private void OnDialogDismissed( Object sender, EventArgs e )
		{
			var eventHandler = Closed;
			if ( eventHandler != null )
			{
				eventHandler( this, EventArgs.Empty );
			}
		}

		#region Live cycle

		/// <summary>
		/// Creates the and show dialog.
		/// </summary>
		/// <returns>The and show dialog.</returns>
		/// <param name="context">Context.</param>
		/// <param name="bindingContextOwner">Binding context owner.</param>
		public static RateDialog CreateAndShowDialog( Context context, IMvxBindingContextOwner bindingContextOwner )
		{
			Log.Debug( LTAG, "ShowDialog" );

			var dialogBuilder = new AlertDialog.Builder( context, Resource.Style.TransparetnDialog );
			var dialog = dialogBuilder.SetCancelable( true ).Create();

			var view = CreateView( bindingContextOwner );
			var handler = new Handler( context.MainLooper );
			// The wrapper is built before Show, so its dismiss handler is attached first. The
			// content view is set after showing, and then the window is stretched.
			var rateBoxDialog = new RateDialog( view, dialog, handler );

			dialog.Show();
			dialog.SetContentView( view );
			SetupLayoutParams( dialog );

			return rateBoxDialog;
		}

		/// <summary>
		/// Setups the layout params of dialog.
		/// </summary>
		/// <param name="dialog">Dialog.</param>
		private static void SetupLayoutParams( Dialog dialog )
		{
			// Full width and height, anchored top-left with no margins, so the transparent dialog
			// covers the whole window.
			var dialogLayoutParams = new WindowManagerLayoutParams();
			dialogLayoutParams.CopyFrom( dialog.Window.Attributes );

			dialogLayoutParams.Width = ViewGroup.LayoutParams.MatchParent;
			dialogLayoutParams.Height = ViewGroup.LayoutParams.MatchParent;
			dialogLayoutParams.Gravity = GravityFlags.Top | GravityFlags.Left | GravityFlags.Fill;
			dialogLayoutParams.HorizontalMargin = 0;
			dialogLayoutParams.VerticalMargin = 0;
			dialogLayoutParams.X = 0;
			dialogLayoutParams.Y = 0;

			dialog.Window.Attributes = dialogLayoutParams;
		}

		/// <summary>
		/// Creates the view.
		/// </summary>
		/// <param name="bindingContextOwner">Binding context owner.</param>
		private static View CreateView( IMvxBindingContextOwner bindingContextOwner )
		{
			return bindingContextOwner.BindingInflate( Resource.Layout.rate, null );
		}

		#endregion

		#region Data

		public void SetTitle( Int32 resId )
		{
			// Posted to the UI thread; the view lookup happens when the post runs.
			_handler.Post( () => _view.FindViewById<TextView>( Resource.Id.messageView_Message ).SetText( resId ) );
		}

		public void SetTitle( String title )
		{
			_handler.Post( () => _view.FindViewById<TextView>( Resource.Id.messageView_Message ).SetText( title, TextView.BufferType.Normal ) );
		}

		public void SetRating( Single rating )
		{
			// Each button's Tag holds its value as text, and a Tag that doesn't parse leaves the
			// value 0. With rating 3, the button tagged "3" gets the rated background and white
			// text, and every other button gets the clear background and black text. Values are
			// compared exactly, so a rating no tag equals highlights nothing.
			foreach ( var button in GetRatingButtons( _view ) )
			{
				Single buttonValue;
				Single.TryParse( button.Tag.ToString(), out buttonValue );
				var rateResourceId = buttonValue == rating ? _rateButtonBackgroundRated : _rateButtonBackgroundClear;
				var buttonTextColor = buttonValue == rating ? Color.White : Color.Black;
				_handler.Post( () =>
				{
					button.SetBackgroundResource( rateResourceId );
					button.SetTextColor( buttonTextColor );
				} );
			}
		}

		private IEnumerable<Button> GetRatingButtons( View view )
		{
			// Collects only buttons that are the first child of a RelativeLayout placed directly
			// in the rate bar, in the bar's child order. Anything else is skipped.
			var ratingButtons = new List<Button>();

			var rateButtons = view.FindViewById<ViewGroup>(Resource.Id.ratebarView);
			for ( Int32 i = 0; i < rateButtons.ChildCount; i++ )
			{
				if ( rateButtons.GetChildAt( i ) is RelativeLayout )
				{
					if ( ( (ViewGroup)rateButtons.GetChildAt( i ) ).GetChildAt( 0 ) is Button )
					{
						ratingButtons.Add( (Button)( (ViewGroup)rateButtons.GetChildAt( i ) ).GetChildAt( 0 ) );
					}
				}
			}

			return ratingButtons;
		}

		private void SetupRateButtons( View view )
		{
			foreach ( var button in GetRatingButtons( view ) )
			{
				button.Click += OnRateButtonClicked;

				// Each button shows its Tag as its label, the same text SetRating parses as its
				// value.
				button.SetText( button.Tag.ToString(), TextView.BufferType.Normal );
			}
		}

		public void ExtendTouchAreasForButtons()
		{
			if ( _handler != null && _view != null)
			{
				_handler.Post( () =>
					{
						foreach ( var button in GetRatingButtons( _view ) )
						{
							var parent = (View) button.Parent;

							var rect = new Rect();
							button.GetHitRect(rect);

							// The hit rect is in the parent's coordinates and is widened by 50 px
							// on every side, so a 100×100 button at (0,0) responds to touches from
							// (-50,-50) to (150,150). A view holds one TouchDelegate, which works
							// here because each button has its own RelativeLayout parent.
							rect.Bottom += 50;
							rect.Right += 50;
							rect.Left -= 50;
							rect.Top -= 50;

							var touchArea = new TouchDelegate(rect, button);

							parent.TouchDelegate = touchArea;
						}
					} );
			}
		}

		/// <summary>
		/// Detaches the dismiss handler and the button click handlers, leaving the view and dialog
		/// alive.
		/// </summary>
		private void UnsibscribeButtonEvents()
		{
			_dialog.DismissEvent -= OnDialogDismissed;

			if ( _view != null )
			{
				foreach ( var button in GetRatingButtons( _view ) )
				{
					button.Click -= OnRateButtonClicked;
				}
			}
		}

		/// <summary>
		/// Detaches the dismiss handler first, so a later dismissal no longer raises Closed through
		/// this instance. It then disposes the view, the dialog and the handler.
		/// </summary>
		public void Dispose()
		{
			Log.Debug( LTAG, "Dispose" );

			_dialog.DismissEvent -= OnDialogDismissed;

			if ( _view != null )
			{
				_view.Dispose();
			}

			if ( _dialog != null )
			{
				_dialog.Dispose();
			}

			if ( _handler != null )
			{
				_handler.Dispose();
			}
		}

		#endregion
	}
}
