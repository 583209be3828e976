/*
 * Fragment for the sign-up screen, bound to the auth view model. The layout is inflated with a
 * listener that blocks new lines in the search field, and the registration button's text starts
 * grey, then follows CanSignUp through PropertyChanged, switching between the conference colour
 * and grey. The subscription is made in OnStart and removed in OnDestroy. On each resume a login
 * button is enabled only when a given package is installed, and the keyboard is hidden on stop.
 */
using System.ComponentModel;

using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.ViewModels;

using Events.Android.Utils;

using Events.ViewModels;

namespace Events.Android.Views
{
    internal sealed class SignUpView : BaseFragmentView<AuthViewModel>
    {
        public SignUpView()
        {
        }

        protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
        {
            View view = bindingContext.BindingInflate(Resource.Layout.SignUpView, null, false);
            view.FindViewById<EditText>(Resource.Id.searchEdit).AddTextChangedListener(EditTextDisableCharacters.CreateNewLineDisabledListener());
            view.FindViewById<Button>(Resource.Id.signup_registration_button).SetTextColor(Color.LightGray); // can't disable button. because of viewModel to midle version
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            View.FindViewById(Resource.Id.facebook_login_button).Enabled = IsFacebookAppInstalled;
        }

        /// <summary>
        /// GetPackageInfo throws NameNotFoundException when the package is absent, and that case
        /// returns false.
        /// </summary>
        private bool IsFacebookAppInstalled
        {
            get
            {
                try
                {
                    var packageInfo = Activity.PackageManager.GetPackageInfo("com.facebook.katana", 0);
                    return packageInfo != null;
                }
                catch (PackageManager.NameNotFoundException)
                {
                    return false;
                }
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            if (View != null)
            {
                // Removing before adding keeps a single subscription, because OnStart runs on
                // every restart while the handler is removed only in OnDestroy.
                ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
                ViewModel.PropertyChanged += OnViewModelPropertyChanged;
                // CurrentConferenceColor must be a string Color.ParseColor accepts, such as
                // "#RRGGBB", or the call throws.
                View.FindViewById<Button>(Resource.Id.signup_registration_button)
                    .SetTextColor(ViewModel.CanSignUp ? Color.ParseColor(ViewModel.CurrentConferenceColor) : Color.LightGray);
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(ViewModel.CanSignUp)) && View != null)
            {
                View.FindViewById<Button>(Resource.Id.signup_registration_button)
                    .SetTextColor(ViewModel.CanSignUp ? Color.ParseColor(ViewModel.CurrentConferenceColor) : Color.LightGray);
            }
        }

        public override void OnStop()
        {
            if (View != null)
            {
                KeyboardUtils.HideKeyboard(View.FindViewById<EditText>(Resource.Id.searchEdit));
            }

            base.OnStop();
        }

        public override void OnDestroy()
        {
            ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            base.OnDestroy();
        }
    }
}
