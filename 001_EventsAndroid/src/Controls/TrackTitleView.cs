/*
 * Track header tile that shows the track's color in a color box. Its render step is empty, so the
 * host's background render pass only changes the tile's state.
 */
using System;
using Events.Domain;
using Cirrious.MvvmCross.ViewModels;
using Android.Content;
using Android.Util;
using Android.Views;
using Cirrious.MvvmCross.Droid.Fragging;


namespace Events.Android.Controls
{
    
    public sealed class TrackTitleView : ScheduledEventView
    {
		public TrackTitleView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{

		}

        public TrackTitleView(Context context) : base(context)
        {

        }

        public TrackTitleView(Context context, IAttributeSet attrs) : base (context, attrs)
		{
			
		}

        public TrackTitleView(Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			
		}

        /// <summary>
        /// Returns no render result, and Update ignores whatever it receives, so nothing is drawn
        /// in the background for tracks.
        /// </summary>
        public override IRender Render(MvxViewModel model)
        {
            return null;
        }

        public override void Update(IRender render) 
        {
            
        }

        View _colorBox;
        View ColorBox
        {
            get
            {
                if (_colorBox == null)
                {
                    _colorBox = FindViewById<View>(Resource.Id.color_box);
                }
                return _colorBox;
            }
        }

        /// <summary>
        /// Relies on the base Prerender having set NativeColorObject from the model's Color string,
        /// so the node's model must not be null.
        /// </summary>
        public override void Prerender(Node node)
        {
            base.Prerender(node);
            ColorBox.SetBackgroundColor((global::Android.Graphics.Color)node.Model.NativeColorObject);
        }

        public void Setup(NewTrackViewModel model){}

    }
}
