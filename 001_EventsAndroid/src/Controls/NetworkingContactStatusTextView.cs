/*
 * Shows a contact's networking status as a short localized label. The text color depends on the
 * status, and for one status so does the background. Setting NetworkingStatus first resets the
 * background to transparent, then applies the branch for that status. A value outside the four
 * handled ones clears the text.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Events.Domain.Entities;

using Strings = Events.Strings;

namespace Events.Android.Controls
{
    public class NetworkingContactStatusTextView : TypefacedTextView
    {
        ContactNetworkingStatus _status;

        public NetworkingContactStatusTextView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Init();
        }

        public NetworkingContactStatusTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init();
        }

        protected NetworkingContactStatusTextView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Init();
        }

        public NetworkingContactStatusTextView(Context context)
            : base(context)
        {
            Init();
        }

        void Init()
        {
        }

        public ContactNetworkingStatus NetworkingStatus
        {
            get { return _status; }
            set
            {
                // The value is stored and the view restyled even when it equals the current
                // status.
                _status = value;
                // Resetting first keeps the drawable background from the Recieved branch from
                // staying after a change to another status.
                SetBackgroundColor(Color.Transparent);
                switch (value)
                {
                    case ContactNetworkingStatus.Invited:
                        this.Text = Strings.MeetingListStatus_WaitConfirmation;
                        this.SetTextColorResource(Resource.Color.EventBlue);
                        break;
                    // Only this branch sets white text on a drawable background. The transparent
                    // reset above removes that background on the next change, but not the white
                    // text color.
                    case ContactNetworkingStatus.Recieved:
                        this.Text = Strings.MeetingListStatus_NeedConfirmation;
                        this.SetTextColor(Color.White);
                        this.SetBackgroundResource(Resource.Drawable.bg_new);
                        break;
                    case ContactNetworkingStatus.Accepted:
                        this.Text = Strings.MeetingListStatus_Confirmed;
                        this.SetTextColorResource(Resource.Color.EventGreen);
                        break;
                    case ContactNetworkingStatus.Declined:
                        this.Text = Strings.MeetingListStatus_Canceled;
                        this.SetTextColorResource(Resource.Color.EventYellow);
                        break;
                    // Only the text is cleared, so the text color set by the previous status
                    // remains.
                    default:
                        this.Text = string.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// Resolves the color resource through this view's Resources and applies it as a single
        /// text color.
        /// </summary>
        private void SetTextColorResource(int id)
        {
            SetTextColor(Resources.GetColor(id));
        }
    }
}
