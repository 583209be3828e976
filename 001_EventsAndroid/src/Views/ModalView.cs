/*
 * Hosts a single MvvmCross fragment in a portrait-only activity for modal presentation. On first
 * creation, it deserializes a view-model request from the intent's ModalExtras string, loads the
 * view model, looks up the registered fragment type, and adds that fragment to the content frame.
 * While resumed, it registers a notification receiver whose events are shown on this activity by
 * BasicNotificationPresenter, and it disposes that registration on pause.
 */
using System;

using Android;
using Android.App;
using Android.Content;
using Android.OS;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using Events.Android.Services.Notifications;

using Events.Navigation;
using Events.ViewModels;

namespace Events.Android.Views
{
    [Activity(Label = "ModalView", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class ModalView : MvxActionBarActivity
    {
        const string _fragmentTag = "ModalView#Fragment";

        /// <summary>
        /// Shared by all instances: each resume uses the current value as the filter priority and
        /// then increments it, and each pause decrements it. Example: a resume registers at 100 and
        /// leaves 101, and the matching pause brings the value back to 100.
        /// </summary>
        static int _notificationsReceiverPriority = 100;
        IDisposable _notificationsregistration;
        
        public ModalView()
        {
        }
        
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.modal_view);

            // A non-null bundle means the activity is being recreated from saved state, and the
            // fragment manager restores the existing fragment itself, so adding it again would
            // create a duplicate.
            if (bundle == null)
                AfterCreate ();
        }

        protected virtual void AfterCreate()
        {
            IMvxViewModel viewModel = CreateViewModelFromIntent(Intent, null);
			var viewsContainer = Mvx.Resolve<IMvxViewsContainer>();
            Type fragmentType = viewsContainer.GetViewType(viewModel.GetType());
            using (var fragmentTransaction = SupportFragmentManager.BeginTransaction())
            {
                // The fragment is built through the MvvmCross IoC container so that its
                // constructor dependencies get resolved, and it is then handed the loaded view
                // model directly.
                var fragment = (MvxFragment)Mvx.IocConstruct(fragmentType);
                fragment.ViewModel = viewModel;
                // The tag lets the fragment be found again under ModalView#Fragment.
                fragmentTransaction.Add(Resource.Id.content_frame, fragment, _fragmentTag);
                fragmentTransaction.Commit();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Each resume creates a fresh receiver and presenter, and the presenter shows its
            // dialogs on this activity.
            var receiver = new BasicNotificationsReceiver(this, _notificationsReceiverPriority++);
            receiver.NotificationReceived += new BasicNotificationPresenter(this).Handler;
            _notificationsregistration = receiver.StartReceive();
        }

        protected override void OnPause()
        {
            // Disposing the registration returned by StartReceive stops message delivery until the
            // next resume.
            _notificationsregistration.Dispose();
            _notificationsReceiverPriority--;
            base.OnPause();
        }

        protected virtual IMvxViewModel CreateViewModelFromIntent(Intent intent, IMvxBundle savedState)
        {
            // ModalExtras holds a serialized MvxViewModelRequest; when it is absent, no view model
            // is created.
            var rawData = intent.Extras.GetString("ModalExtras");
            if (rawData == null)
                return null;

            var navigationSerializer = Mvx.Resolve<IMvxNavigationSerializer>();
            var viewModelRequest = navigationSerializer.Serializer.DeserializeObject<MvxViewModelRequest>(rawData);
            return ViewModelFromRequest(viewModelRequest, savedState);
        }

        protected virtual IMvxViewModel ViewModelFromRequest(MvxViewModelRequest viewModelRequest, IMvxBundle savedState)
        {
            // The loader builds the view model from the request using the given saved state, which
            // is null on the AfterCreate path.
            var viewModelLoader = Mvx.Resolve<IMvxViewModelLoader>();
            IMvxViewModel viewModel = viewModelLoader.LoadViewModel(viewModelRequest, savedState);
            return viewModel;
        }
    }
}
