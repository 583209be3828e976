/*
 * Turns received notifications into UI. The Handler property exposes a method that can be
 * subscribed to a receiver's NotificationReceived event, and each event is routed by its kind. Web
 * notifications open UniversalWebViewModel modally through the MvvmCross view dispatcher, and
 * every other kind shows an alert dialog on the stored context.
 */
using System;

using Android.App;
using Android.Content;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

using Events.Android.Services.Notifications.Entities;
using Events.Components.Impl;
using Events.Domain.Entities;
using Events.Navigation;
using Events.ViewModels;

namespace Events.Android.Services.Notifications
{
    internal class BasicNotificationPresenter
    {
        private readonly Context _context;

        public BasicNotificationPresenter(Context context)
        {
            _context = context;
        }

        public EventHandler<NotificationReceivedEventArgs<Notification>> Handler { get { return OnNotificationReceived; } }

        private void OnNotificationReceived(object sender, NotificationReceivedEventArgs<Notification> e)
        {
            // Only the Web kind goes to the page view; Simple, Favorites and WhatsOn all fall
            // through to the alert.
            if (e.Kind == NotificationKind.Web)
                ShowWebNotification((WebNotification)e.Notification);
            else
                ShowAlertNotification(_context, e.Notification);
        }

        private static void ShowWebNotification(WebNotification notification)
        {
            // Builds the view-model parameters from the notification URL and title, passing an
            // empty string as the second argument and Close as the back action.
            var viewModelBundle = UniversalWebViewModel.CreateViewModelParametersBundle(notification.Url, String.Empty, notification.Title, WebViewBackAction.Close);
            var presentationBundle = PresentationFactory.CreateModal();
            // Always recreate web view
            presentationBundle.Data.Add("events.recreate_view", bool.TrueString);
            // The request is marked as coming from an automated service rather than from a user
            // action, and it carries no extra data.
            var request = new MvxViewModelRequest<UniversalWebViewModel>(
                    viewModelBundle,
                    presentationBundle,
                    new MvxRequestedBy(MvxRequestedByType.AutomatedService, null));

            Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(request);
        }

        /// <summary>
        /// The context must be able to host a dialog; ModalView passes itself when it creates the
        /// presenter.
        /// </summary>
        private static void ShowAlertNotification(Context context, Notification notification)
        {
            new AlertDialog.Builder(context)
                .SetTitle(notification.Title)
                .SetMessage(notification.Message)
                .SetPositiveButton(
                    Strings.Common_OK,
                    (s, a) => ((AlertDialog)s).Dismiss())
                .Show();
        }
    }
}
