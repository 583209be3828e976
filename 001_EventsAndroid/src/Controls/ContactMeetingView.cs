/*
 * A FrameLayout that tears down and rebuilds its content every time Status is assigned. Each
 * rebuild inflates a layout picked by the status and sets its first line of text. It hooks a tap
 * on the status area to StatusCommand, and any meeting button to MeetingCommand, then gives the
 * status area a colored pressable background. StatusString fills the second text line and is
 * reapplied after each rebuild, so Status and StatusString can be set in either order.
 */
using System;
using System.Windows.Input;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Net;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using ByteSmith.WindowsAzure.Messaging;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Plugins;
using Events.Android.Services;
using Events.Domain.Entities;

namespace Events.Android.Controls
{
	///////////////////////////////////////////////////////////////////////////
	// ContactMeetingView
	///////////////////////////////////////////////////////////////////////////
	public class ContactMeetingView : FrameLayout
	{
		/// <summary>
		/// Last value given to Status; the shown layout is derived from it.
		/// </summary>
		private ContactNetworkingStatus _status;
		private string _statusString;
		/// <summary>
		/// These four point into the currently inflated layout; RemoveAllViews nulls them and
		/// SetView refills only those its branch has, so the default branch leaves the text lines
		/// and status view null.
		/// </summary>
		private TextView _firstLine;
		private TextView _secondLine;
		private View _statusView;
		private Button _meetingButton;

		///////////////////////////////////////////////////////////////////////

		public ContactMeetingView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
			: base(context, attrs, defStyleAttr, defStyleRes)
		{
			Initialize();
		}

		public ContactMeetingView(Context context, IAttributeSet attrs, int defStyleAttr)
			: base(context, attrs, defStyleAttr)
		{
			Initialize();
		}

		public ContactMeetingView(Context context)
			: base(context)
		{
			Initialize();
		}

		public ContactMeetingView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Initialize();
		}

		///////////////////////////////////////////////////////////////////////

		private void Initialize()
		{
		}

		public ContactNetworkingStatus Status
		{
			get { return this._status; }
			set
			{
				this._status = value;
				// Runs before SetView so the old layout's Click handlers are detached and its
				// views dropped; assigning the same status again still rebuilds.
				RemoveAllViews();
				SetView(this._status);
			}
		}

		public string StatusString
		{
			get { return this._statusString; }
			set
			{
				this._statusString = value;
				// With no second line present (default status, or before Status is set), only the
				// field is stored and SetView applies it later.
				SetSecondText(value);
			}
		}

		public ICommand StatusCommand { get; set; }

		public ICommand MeetingCommand { get; set; }

		private void OnStatusViewClicked(object sender, EventArgs e)
		{
			// Commands are always run with a null parameter; a tap does nothing when the command
			// is unset or CanExecute(null) is false.
			if (this.StatusCommand != null && this.StatusCommand.CanExecute(null))
				this.StatusCommand.Execute(null);
		}

		private void OnMeetingButtonClicked(object sender, EventArgs e)
		{
			if (this.MeetingCommand != null && this.MeetingCommand.CanExecute(null))
				this.MeetingCommand.Execute(null);
		}

		/// <summary>
		/// Overridden so that every clearing of the children also unhooks the handlers SetView
		/// attached.
		/// </summary>
		public override void RemoveAllViews()
		{
			if (_statusView != null)
				_statusView.Click -= OnStatusViewClicked;

			if (_meetingButton != null)
				_meetingButton.Click -= OnMeetingButtonClicked;

			this._firstLine = null;
			this._secondLine = null;
			this._statusView = null;
			this._meetingButton = null;

			base.RemoveAllViews();
		}

		private void SetView(ContactNetworkingStatus status)
		{
			// statusView stays null in the default branch, which means no status click and no
			// status background.
			View statusView = null;
			View view = null;
			global::Android.Graphics.Color color;

			switch (status)
			{
				case ContactNetworkingStatus.Wait:
							color = this.Resources.GetColor(Resource.Color.meeting_status_wait);
							view = Inflate(Context, Resource.Layout.view_meeting_status_wait, null);
							statusView = view;
							statusView.Click += OnStatusViewClicked;
							_firstLine = view.FindViewById<TypefacedTextView>(Resource.Id.text_1);
							_firstLine.Text = Strings.MeetingStatus_WaitConfirmation;
							_secondLine = view.FindViewById<TypefacedTextView>(Resource.Id.text_2);
					break;
				case ContactNetworkingStatus.Confirm:
							color = this.Resources.GetColor(Resource.Color.meeting_status_wait_confirm);
							view = Inflate(Context, Resource.Layout.view_meeting_status_confirm, null);
							statusView = view;
							statusView.Click += OnStatusViewClicked;
							_firstLine = view.FindViewById<TypefacedTextView>(Resource.Id.text_1);
							_firstLine.Text = Strings.MeetingStatus_NeedConfirmation;
							_secondLine = view.FindViewById<TypefacedTextView>(Resource.Id.text_2);
					break;
				case ContactNetworkingStatus.Confirmed:
							color = this.Resources.GetColor(Resource.Color.meeting_status_confirmed);
							view = Inflate(Context, Resource.Layout.view_meeting_status_confirmed, null);
							statusView = view;
							statusView.Click += OnStatusViewClicked;
							_firstLine = view.FindViewById<TypefacedTextView>(Resource.Id.text_1);
							_firstLine.Text = Strings.MeetingStatus_Confirmed;
							_secondLine = view.FindViewById<TypefacedTextView>(Resource.Id.text_2);
					break;
				case ContactNetworkingStatus.Canceled:
							color = this.Resources.GetColor(Resource.Color.meeting_status_cancel);
							view = Inflate(Context, Resource.Layout.view_meeting_status_cancel, null);
							// For Canceled, the click handler and background go on the inner view
							// with id container rather than on the inflated root.
							statusView = view.FindViewById<RelativeLayout>(Resource.Id.container);
							statusView.Click += OnStatusViewClicked;
							_firstLine = view.FindViewById<TypefacedTextView>(Resource.Id.text_1);
							_firstLine.Text = Strings.MeetingStatus_Canceled;
							_secondLine = view.FindViewById<TypefacedTextView>(Resource.Id.text_2);
							_meetingButton = view.FindViewById<Button>(Resource.Id.meeting_button);
							_meetingButton.Text = Strings.MakeNewAppointmentButton.ToUpper();
							_meetingButton.Click += OnMeetingButtonClicked;
					break;
				default:
					statusView = null;
					// White only satisfies definite assignment; it is never used, because
					// statusView is null here.
					color = global::Android.Graphics.Color.White;
					view = Inflate(Context, Resource.Layout.view_meeting_status_default, null);
					_meetingButton = view.FindViewById<Button>(Resource.Id.meeting_button);
					_meetingButton.Text = Strings.MakeAppointmentButton.ToUpper();
					_meetingButton.Click += OnMeetingButtonClicked;
					break;
			}

			// Pushes the stored StatusString into the new second line; a no-op when the layout has
			// none.
			SetSecondText(this.StatusString);

			// Kept so the next RemoveAllViews can detach its Click handler.
			this._statusView = statusView;

			if (statusView != null)
			{
				var background = GetStatusBackground(color);
				statusView.SetBackground(background);
			}

			if (view != null)
				AddView(view);
		}

		private void SetSecondText(string text)
		{
			if (_secondLine != null)
			{
				_secondLine.Text = text;
				// Null or empty text sets the line to Gone, so it takes no layout space.
				_secondLine.Visibility = string.IsNullOrEmpty(text) ? ViewStates.Gone : ViewStates.Visible;
			}
		}

		private Drawable GetStatusBackground(Color color)
		{
			// RippleDrawable needs Lollipop; here the ripple is white while pressed, focused or
			// activated, over the plain status color, with no mask.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
			{
				var background = new RippleDrawable(GetPressedColorSelector(color, Color.White), new ColorDrawable(color), null);
				return background;
			}
			else
			{
				// Before Lollipop, the pressed state uses the same color at alpha 204 of 255; for
				// example, opaque 0xFF336699 becomes 0xCC336699.
				Color pressedColor = new Color((int)color);
				pressedColor.A = 204;

				var background = new StateListDrawable();
				background.AddState(new [] { global::Android.Resource.Attribute.StatePressed }, new ColorDrawable(pressedColor));
				// The empty state set matches any state, so it goes last; StateListDrawable uses
				// the first matching entry.
				background.AddState(new int[] { }, new ColorDrawable(color));
				return background;
			}
		}

		public static ColorStateList GetPressedColorSelector(Color normalColor, Color pressedColor)
		{
			// State sets are tried in order: pressed, focused or activated yield pressedColor, and
			// the trailing empty set falls back to normalColor.
			return new ColorStateList(
					new[]
					{
						new[] { global::Android.Resource.Attribute.StatePressed },
						new[] { global::Android.Resource.Attribute.StateFocused },
						new[] { global::Android.Resource.Attribute.StateActivated },
						new int[] { }
					},
					new[]
					{
						(int)pressedColor,
						(int)pressedColor,
						(int)pressedColor,
						(int)normalColor
					});
		}
	}
}
