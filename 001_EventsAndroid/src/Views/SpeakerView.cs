/*
 * Fragment showing one contact in the conference colour. CreateView sets the company and phone
 * button text to the view model's conference colour and hides the call icon when no app can handle
 * a dial intent. OnResume tints the sms, call and email icons, but only when the contact has a
 * phone number, and takes that tint from the conference manager's current conference rather than
 * from the view model.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;

using Events.ViewModels;

namespace Events.Android.Views
{
    internal sealed class SpeakerView : BaseFragmentView<ContactViewModel>
    {
        public SpeakerView()
        {

        }

        protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
        {
            var view = bindingContext.BindingInflate(Resource.Layout.SpeakerView, null, false);
            var colorConference = Color.ParseColor(ViewModel.ConferenceColor);
            Button textCompany = view.FindViewById<Button>(Resource.Id.contact_company);
            if (textCompany != null)
            {
                textCompany.SetTextColor(colorConference);
            }
            Button textPhone = view.FindViewById<Button>(Resource.Id.contact_phone);
            if (textCompany != null)
            {
                textCompany.SetTextColor(colorConference);
            }

            if (textPhone != null)
            {
                textPhone.SetTextColor(colorConference);
            }
            if (!CanUsePhone())
            {
                view.FindViewById(Resource.Id.contact_list_call_icon).Visibility = ViewStates.Gone;
            }

            return view;
        }

        /// <summary>
        /// Asks the package manager whether any activity resolves ACTION_DIAL, and disposes the
        /// intent right after the query.
        /// </summary>
        private bool CanUsePhone()
        {
            using (var intent = new Intent(Intent.ActionDial))
            {
                return intent.ResolveActivity(Activity.PackageManager) != null;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            if (ViewModel.HasPhoneNumber)
            {
                PaintContactButtons();
            }
        }

        /// <summary>
        /// SrcIn keeps each icon's shape and replaces its colours with the tint. Every listed id
        /// must exist in the layout, since the lookup result is used without a null check; a hidden
        /// call icon is still present and is tinted too.
        /// </summary>
        private void PaintContactButtons()
        {
            var view = View;
            if (view == null)
            {
                return;
            }

            var color = Color.ParseColor(Cirrious.CrossCore.Mvx.Resolve<IConferenceManager>().CurrentConference.Settings.ConferenceColor);

            // Tint icons
            foreach (var id in new[] { Resource.Id.contact_list_sms_icon, Resource.Id.contact_list_call_icon, Resource.Id.contact_list_email_icon })
            {
                var imageView = view.FindViewById<ImageView>(id);
                imageView.SetColorFilter(color, PorterDuff.Mode.SrcIn);
            }
        }
    }
}
