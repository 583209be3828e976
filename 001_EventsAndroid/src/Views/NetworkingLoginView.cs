/*
 * Hosts the login web view fragment inside an action bar activity and keeps the toolbar's up icon
 * in step with the view model. OnCreate builds the fragment, gives it this activity's view model,
 * adds it to the content container and reads the conference color used to tint icons. OnResume
 * subscribes to the view model's PropertyChanged and OnPause unsubscribes, so icon changes are
 * only applied while the activity is in the foreground. Home taps are handed to the fragment
 * rather than doing the default up navigation.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Cirrious.CrossCore;
using Events.Extensions;
using Events.ViewModels;
using Events.Components.Impl;

namespace Events.Android.Views
{
    /// <summary>
    /// A view for the network authorization in web view.
    /// </summary>
    [Activity(
        ScreenOrientation = ScreenOrientation.Portrait,
        Label = "NetworkingLoginStartView",
        Theme = "@style/Theme.Bravodor",
        ParentActivity = typeof(NetworkingLoginStartView))]
    sealed class NetworkingLoginView : BaseActionBarActivity<NetworkingLoginViewModel>
    {
        /// <summary>
        /// A view for universal web view.
        /// </summary>
        UniversalWebView _view;
        Color _conferenceColor;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.NetworkingLoginView);
            // The fragment comes from the IoC container; its own toolbar is hidden because this
            // activity supplies one, and it shares this view model so both react to the same
            // state.
            _view = Mvx.IocConstruct<UniversalWebView>();
            _view.ToolbarHidden = true;
            _view.ViewModel = ViewModel;
            SupportFragmentManager.BeginTransaction().Add(Resource.Id.content, _view).Commit();
            // Read once here; SetLeftImage tints with it, which is safe because the property
            // listener is only attached later, in OnResume.
            _conferenceColor = Color.ParseColor(Mvx.Resolve<IConferenceManager>().CurrentConference.Settings.ConferenceColor);
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar.SetBackgroundColor(Color.White);
            SetSupportActionBar(toolbar);
            SupportActionBar.Title = Strings.Title_firstLogin;
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        protected override void OnResume()
        {
            base.OnResume();
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property name is taken from a lambda, so renaming LeftButtonImageType keeps this
            // comparison valid; the icon is only replaced when that property changes and the left
            // button is of the image type.
            Expression<Func<NetworkingLoginViewModel, object>> expression = vm => vm.LeftButtonImageType;
            var propertyName = expression.GetPropertyName();
            if (e.PropertyName == propertyName && ViewModel.LeftButtonType == (int)NavbarButtonType.Image)
            {
                SetLeftImage(ViewModel.LeftButtonImageType);
            }
        }

        void SetLeftImage(WebViewImageType imageType)
        {
            var converter = new WebViewIconConverter();
            // The converter maps the enum to a drawable resource name, which GetIdentifier then
            // looks up at runtime in this package.
            var imageName = (string)converter.Convert(imageType, typeof(string), null, null);
            var drawableId = Resources.GetIdentifier(imageName, "drawable", PackageName);
            using (var drawable = Resources.GetDrawable(drawableId))
            {
                // SrcIn keeps the drawable's shape and paints its visible pixels in the conference
                // color.
                drawable.SetColorFilter(_conferenceColor, PorterDuff.Mode.SrcIn);
                SupportActionBar.SetHomeAsUpIndicator(drawable);
            }
        }

        protected override void OnPause()
        {
            ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            base.OnPause();
        }

        public override bool OnOptionsItemSelected(global::Android.Views.IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    // Returning true consumes the tap, so the base class never performs its
                    // default up navigation.
                    _view.OnHomeClicked();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
