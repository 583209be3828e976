/*
 * List adapter for chat messages that binds each row through MvxAdapter and then styles it by
 * direction. Incoming messages get the incoming bubble drawable and right gravity; outgoing ones
 * get the outgoing bubble and left gravity.
 */
using Android.Content;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Events.ViewModels;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Events.Android.Controls.Adapters
{
    class ChatMessagesAdapter : MvxAdapter
    {
		public ChatMessagesAdapter(Context ctx, IMvxAndroidBindingContext bindingContext)
            : base(ctx, bindingContext)
        {
        }

        protected override View GetBindableView(View convertView, object dataContext, int templateId)
		{
			// Every item in the list must be a ChatMessageViewModel for this cast.
			var cmValue = (ChatMessageViewModel)dataContext;

			var view = base.GetBindableView(convertView, dataContext, templateId);
			// Rows are recycled, so the style is set again on every bind to replace whatever the
			// reused view showed before.
			DecorateView(view, cmValue.IsIncoming);
			return view;
		}

		void DecorateView(View view, bool isIncoming)
		{
			var imageResource = isIncoming ? Resource.Drawable.chat_bubble_incoming : Resource.Drawable.chat_bubble_outgoing;
			using (var drawable = this.Context.Resources.GetDrawable(imageResource))
			{
				var frame = view.FindViewById(Resource.Id.MessageBackground);
				frame.SetBackground(drawable);
			}
			// The MessageBackground element must sit in a LinearLayout, since its layout
			// parameters are cast to LinearLayout.LayoutParams before the gravity is set.
			var layoutParameters = view.FindViewById(Resource.Id.MessageBackground).LayoutParameters as LinearLayout.LayoutParams;
			layoutParameters.Gravity = isIncoming ? GravityFlags.Right : GravityFlags.Left;
		}
    }
}
