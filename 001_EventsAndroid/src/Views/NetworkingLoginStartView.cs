/*
 * Starts the network login: OnCreate lays out the screen and then asks the view model to log in if
 * needed, and NoHistory keeps the activity off the back stack. DisableLoginViewOnStartup stores
 * false under the start-from-login preference key.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Cirrious.CrossCore;
using Events.PlatformBridge;
using Events.ViewModels;

namespace Events.Android.Views
{
    /// <summary>
    /// Handles the network authorization according the result of the authorization view.
    /// </summary>
    [Activity(
        ScreenOrientation = ScreenOrientation.Portrait,
        Label = "NetworkingLoginStartView",
        NoHistory = true,
        Theme = "@style/Theme.Bravodor")]
    sealed class NetworkingLoginStartView : BaseActivity<NetworkingNativeLoginStartViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.NetworkingLoginStartView);
            // Runs after base.OnCreate, so ViewModel has been set by the base activity by the time
            // LoginIfNeeded is called.
            this.ViewModel.LoginIfNeeded();
        }

        void DisableLoginViewOnStartup()
        {
            IPreferences preference;
            // TryResolve makes this a no-op when no IPreferences implementation is registered,
            // instead of throwing.
            if (Mvx.TryResolve(out preference))
            {
                preference.PutPreference("appstart#shouldStartFromLogin", false);
            }
        }
    }
}
