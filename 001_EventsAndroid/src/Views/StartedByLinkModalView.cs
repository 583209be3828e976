/*
 * Activity that Android opens for browsable VIEW links on the declared host under the /startup
 * path. The link data is parsed into launcher parameters, and only networking links whose action
 * is autologin are accepted; they open a web view model as a fragment in the root container. Any
 * other link, or one without a numeric conference id, throws UriFormatException. Whether MvvmCross
 * was already initialised is recorded before base creation, and if it was not, finishing starts
 * the app with a branded hint.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using Events.Android.Utils;
using Events.AppStartDelegates;
using Events.Utils;
using Events.ViewModels;
using System;
using UrlLauncher = Events.AppStartDelegates.UrlLauncher;

namespace Events.Android.Views
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.Bravodor")]
    [Register("events.android.StartedByLinkModalView")]
    [IntentFilter(new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "@string/bravodor_scheme",
        DataHost = "bravodor.com",
        DataPathPrefix = "/startup"
        )]
    internal sealed class StartedByLinkModalView : ModalView
    {
        // Read before base.OnCreate runs, so it holds the initialisation state from before this
        // activity's own setup.
        private bool _isAppStarted;

        public StartedByLinkModalView()
        {
        }

        protected override void AfterCreate()
        {
            OpenUrl(Intent.DataString);
        }

        // Both view-model factories return MvxNullViewModel: the activity binds nothing itself,
        // and the page is shown through a separately loaded fragment.
        protected override IMvxViewModel CreateViewModelFromIntent(Intent intent, IMvxBundle savedState)
        {
            return new MvxNullViewModel();
        }

        protected override IMvxViewModel ViewModelFromRequest(MvxViewModelRequest viewModelRequest, IMvxBundle savedState)
        {
            return new MvxNullViewModel();
        }

        protected override void OnCreate(Bundle bundle)
        {
            _isAppStarted = MvxUtils.IsMvxInitialized;
            base.OnCreate(bundle);
        }

        private void OpenUrl(string url)
        {
            OpenLink(new UrlLauncherBundle(StartupLink.Parse(url).Params));
        }

        // A bundle that UrlLauncher cannot parse becomes a UriFormatException rather than being
        // ignored.
        private void OpenLink(UrlLauncherBundle urlLauncherBundle)
        {
            UrlLauncher launcher;
            if (UrlLauncher.TryParse(urlLauncherBundle, out launcher)) // trying to parse network link
            {
                OpenLink(launcher);
            }
            else
            {
                throw new UriFormatException("Failed to parse launcher bundle");
            }
        }

        private void OpenLink(UrlLauncher launcher)
        {
            // The action is compared case-sensitively, so "AutoLogin" is rejected.
            if (launcher.IsNetworkingLink && "autologin".Equals(launcher.Action))
            {
                OpenAutologin(launcher);
            }
            else
            {
                throw new UriFormatException($"Unsupported launcher link type: {launcher.Action}");
            }
        }

        private void OpenAutologin(UrlLauncher launcher)
        {
            int conferenceId;
            // The id is only checked to be an integer and the parsed value is not passed on, e.g.
            // "42" passes while "abc" throws.
            if (!int.TryParse(launcher.ConferenceId, out conferenceId))
            {
                throw new UriFormatException("Conference id required");
            }

            ShowWebViewModel(UniversalWebViewModel.CreateViewModelParametersBundle(launcher.InternalUrl, null, Strings.Title_firstLogin, Components.Impl.WebViewBackAction.Close, null, true, true, null, false, false, true));
        }

        private void ShowWebViewModel(IMvxBundle parameters)
        {
            // Loads the view model through the MvvmCross loader, maps its type to the registered
            // view type, creates that fragment by reflection and assigns the view model before
            // adding the fragment.
            IMvxViewModel viewModel = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest<UniversalWebViewModel>(parameters, new MvxBundle(), new MvxRequestedBy(MvxRequestedByType.Other, "autologin")), null);
            MvxFragment frag = (MvxFragment)Activator.CreateInstance(Mvx.Resolve<IMvxViewsContainer>().GetViewType(viewModel.GetType()));

            frag.ViewModel = viewModel;

            using (FragmentTransaction transaction = SupportFragmentManager.BeginTransaction())
            {
                transaction.Add(Resource.Id.root_container, frag).Commit();
            }
        }

        // Starts the app only when MvvmCross was not initialised at OnCreate, so closing a screen
        // opened from a cold start hands over to the normal app start with BrandedHint(true).
        public override void Finish()
        {
            if (!_isAppStarted)
            {
                //Nothing known. Start branded for first time
                Mvx.Resolve<IMvxAppStart>().Start(new BrandedHint(true));
            }
            base.Finish();
        }
    }
}
