/*
 * Shows a message as a short-lived, full-width colored banner at the bottom of the screen. It is
 * built as a cancelable dialog with a transparent style rather than an Android Toast. Background
 * color and icon come from static maps keyed by message type, and the dialog closes by itself
 * after three seconds.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Events.PlatformBridge;

namespace Events.Android.PlatformBridge.Alert
{
	internal sealed class CustomToast
	{
		/// <summary>
		/// Only Error, Info and Success are added in the static constructor. Any other MessageType
		/// makes Show throw KeyNotFoundException at the indexer.
		/// </summary>
		private static readonly System.Collections.Generic.Dictionary<MessageType, Color> _colorByTypeMap 
			= new System.Collections.Generic.Dictionary<MessageType, Color>();

		private static readonly System.Collections.Generic.Dictionary<MessageType, int> _iconByTypeMap 
			= new System.Collections.Generic.Dictionary<MessageType, int>();

		static CustomToast()
		{
			_colorByTypeMap.Add( MessageType.Error, Color.Rgb( 250, 106, 77 ) );
			_colorByTypeMap.Add( MessageType.Info, Color.Rgb( 51, 149, 255 ) );
			_colorByTypeMap.Add( MessageType.Success, Color.Rgb( 46, 184, 120 ) );

			_iconByTypeMap.Add( MessageType.Error, Resource.Drawable.x_white);
			_iconByTypeMap.Add( MessageType.Info, Resource.Drawable.warning_white );
			_iconByTypeMap.Add( MessageType.Success, Resource.Drawable.checkmark_white );
		}

		private readonly Activity _activity;
		private readonly string _title;
		private readonly MessageType _messageType;

		public CustomToast( Activity activity, string title, MessageType messageType )
		{
			_activity = activity;
			_title = title;
			_messageType = messageType;
		}

		public void Show()
		{
			// With no activity, nothing is shown.
			if ( _activity != null )
			{
				var dialogBuilder = new AlertDialog.Builder( _activity, Resource.Style.TransparetnDialog );
				var view = _activity.LayoutInflater.Inflate(Resource.Layout.CustomToast, null);

				view.FindViewById<TextView>( Resource.Id.toast_title ).Text = _title;
				view.SetBackgroundColor( _colorByTypeMap[ _messageType ] );
				var imageView = view.FindViewById<ImageView>( Resource.Id.toast_icon );
				imageView.SetBackgroundResource( _iconByTypeMap[ _messageType ] );

				dialogBuilder.SetCancelable( true );
				var dialog = dialogBuilder.Create();
				dialog.Window.SetFlags( WindowManagerFlags.LayoutInScreen, WindowManagerFlags.LayoutInScreen );
				dialog.Window.ClearFlags( WindowManagerFlags.ShowWallpaper );
				dialog.Show();
				// The content view is set after Show, replacing what the builder produced with the
				// inflated layout.
				dialog.SetContentView( view );


				// Copies the current window attributes and overrides size and position: full
				// width, height of the content, pinned to the bottom center with no margins or
				// offsets.
				var dialogLayoutParams = new WindowManagerLayoutParams();
				dialogLayoutParams.CopyFrom(dialog.Window.Attributes);

				dialogLayoutParams.Width = ViewGroup.LayoutParams.MatchParent;
				dialogLayoutParams.Height = ViewGroup.LayoutParams.WrapContent;
				dialogLayoutParams.Gravity = GravityFlags.Bottom | GravityFlags.CenterHorizontal;
				dialogLayoutParams.HorizontalMargin = 0;
				dialogLayoutParams.VerticalMargin = 0;
				dialogLayoutParams.X = 0;
				dialogLayoutParams.Y = 0;

				dialog.Window.Attributes = dialogLayoutParams;

				using ( var handler = new Handler( _activity.MainLooper ) )
				{
					// Dismiss runs 3000 ms later on the activity's main looper. Because the dialog
					// is cancelable, the user can also close it earlier with back.
					handler.PostDelayed( dialog.Dismiss, 3000 );
				}
			}
		}


	}
}
