/*
 * Shows a modal Android alert with a title, a message, a positive button and an optional negative
 * button, and runs a caller-supplied action for each button. The constructor stores the texts in
 * the fragment arguments, and OnCreateDialog reads them back with the fields as fallback. Show
 * adds the fragment through a fragment transaction, and the framework then creates and displays
 * the dialog.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using DialogFragment = Android.Support.V4.App.DialogFragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace Events.Android.PlatformBridge.Alert
{
	/// <summary>
	/// Non-cancelable dialog fragment. The texts are kept in the arguments, so a fragment recreated
	/// by the system through the empty constructor still shows them, but it has no callbacks.
	/// </summary>
	internal sealed class Alert
		: DialogFragment
	{
		private readonly String _title;
		private readonly String _message;
		private readonly String _positiveBtn;
		private readonly String _negativeBtn;
		private readonly Action _positiveClick;
		private readonly Action _negativeClick;

		private const String TitleKey = "title";
		private const String MessageKey = "message";
		private const String PositiveBtnKey = "positiveBtn";
		private const String NegativeBtnKey = "negativeBtn";

		/// <summary>
		/// The system needs this constructor to recreate the fragment. All fields stay null, so
		/// only the texts in Arguments are shown.
		/// </summary>
		public Alert()
		{
        }

		public Alert( String title, String message ) : this( title, message, "OK", null, null, null ) { }

		public Alert( String title, String message, String positiveBtn, String negativeBtn, Action positiveClick, Action negativeClick )
		{
			_title = title;
			_message = message;
			_positiveBtn = positiveBtn;
			_negativeBtn = negativeBtn;
			_positiveClick = positiveClick;
			_negativeClick = negativeClick;

			var args = new Bundle();
			args.PutString( TitleKey, title );
			args.PutString( MessageKey, message );
			args.PutString( PositiveBtnKey, positiveBtn );
			args.PutString( NegativeBtnKey, negativeBtn );
			Arguments = args;
		}

		public override Dialog OnCreateDialog( Bundle savedInstanceState )
		{					
			// Arguments can be null for a fragment made through the empty constructor. An empty
			// bundle then makes each GetString fall back to the field value.
			var args = Arguments ?? new Bundle();
			var negativeBtn = args.GetString( NegativeBtnKey, _negativeBtn );
			var builder = new AlertDialog.Builder( Activity );
			builder.SetTitle( args.GetString( TitleKey, _title ) )
				.SetMessage( args.GetString( MessageKey, _message ) )
				.SetPositiveButton( args.GetString( PositiveBtnKey, _positiveBtn ), OnPositiveButtonClick )
				.SetCancelable( false );
			
			// The negative button appears only when its text is non-null, so the two-argument
			// constructor yields a single OK button.
			if ( negativeBtn != null )
			{
				builder.SetNegativeButton( negativeBtn, OnNegativeButtonClick );
			}
			var dialog = builder.Create();
			dialog.SetCanceledOnTouchOutside( false );
			return dialog;
		}

		private void OnPositiveButtonClick( Object sender, EventArgs args )
		{
			if ( _positiveClick == null ) { return; }
			_positiveClick();
		}

		private void OnNegativeButtonClick( Object sender, EventArgs args )
		{
			if ( _negativeClick == null ) { return; }
			_negativeClick();
		}

		/// <summary>
		/// A cancel goes to the negative action, the same as pressing the negative button.
		/// </summary>
		public override void OnCancel( IDialogInterface dialog )
		{
			if ( _negativeClick == null ) { return; }
			_negativeClick();
		}

		public void Show( FragmentManager fragmentManager )
		{
			// CommitAllowingStateLoss lets the commit go through even after the activity has saved
			// its state, where Commit would throw.
			fragmentManager
				.BeginTransaction()
				.Add( this, null )
				.CommitAllowingStateLoss();
		}

	}
}
