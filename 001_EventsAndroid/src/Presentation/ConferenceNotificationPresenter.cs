/*
 * Turns incoming notification objects into UI. Plain notifications become alerts, favourite and
 * what's-on reminders become confirmation dialogs, and web notifications open a modal web view.
 * Dialog buttons navigate through the IComponentContainer passed to the constructor, while the web
 * view goes through MvvmCross's ShowViewModel. The alert and confirmation services are resolved
 * from Mvx on each call.
 */
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;
using Events.Android.Services.Notifications;
using Events.Android.Services.Notifications.Entities;
using Events.Components.CustomNavigation;
using Events.Components.Impl;
using Events.DAL;
using Events.IOC;
using Events.Navigation;
using Events.PlatformBridge;
using Events.ViewModels;

namespace Events.Android.Presentation
{
	internal sealed class ConferenceNotificationPresenter : MvxNavigatingObject
	{
		private readonly IComponentContainer _presenter;
		/// <summary>
		/// This is resolved from Mvx when the object is built, so an ISessionsAccessor must already
		/// be registered before construction.
		/// </summary>
		private readonly ISessionsAccessor _sessionAccessor = Mvx.Resolve<ISessionsAccessor>();
		public ConferenceNotificationPresenter(IComponentContainer presenter)
		{
			_presenter = presenter;
		}

		public void ShowNotification(Notification notification)
		{
			Mvx.Resolve<IAlertService>().Show(notification.Title, notification.Message);
		}

        public void ShowFavoriteNotification(FavoriteNotification notification, bool fromThisConference)
		{
            var conf = new Confirmation
            {
                Message = notification.Message
            };

            // A reminder from the current conference gets submit and cancel buttons, and
            // confirming opens its event. A reminder from another conference gets only an OK
            // button, set as the negative button, and no success callback.
            if (fromThisConference)
            {
                conf.PositiveButtonText = Strings.Notification_submit_button;
                conf.NegativeButtonText = Strings.Notification_cancel_button;
                conf.SuccessCallback = () => OpenEvent(notification.EventId);

            }
            else
            {
                conf.NegativeButtonText = Strings.Common_OK;
            }

            Mvx.Resolve<IConfirmationService>().ShowConfirmationDialog(conf);
		}

        /// <summary>
        /// Like a favourite reminder, but the confirm button opens what is on now.
        /// </summary>
        public void ShowWhatsOn(WhatsOnNotification notification, bool fromThisConference)
        {
            var conf = new Confirmation
            {
                Message = notification.Message
            };

            if (fromThisConference)
            {
                conf.PositiveButtonText = Strings.Notification_submit_button;
                conf.NegativeButtonText = Strings.Notification_cancel_button;
                // The request has no parameter bundle and is marked as requested by Bookmark, the
                // same as in OpenEvent.
                conf.SuccessCallback = () => _presenter.Show(
                    new MvxViewModelRequest<WhatsOnListViewModel>(null, null, new MvxRequestedBy(MvxRequestedByType.Bookmark)), false);
            }
            else
            {
                conf.NegativeButtonText = Strings.Common_OK;
            }

            Mvx.Resolve<IConfirmationService>().ShowConfirmationDialog(conf);
        }

        private void OpenEvent(int eventId)
        {
            // The event id goes into the bundle as a string under the "eventId" key; for example,
            // 42 becomes "42".
            var request = new MvxViewModelRequest<TimeTableItemViewModel>(
                new MvxBundle
                {
                    Data = { { "eventId", eventId.ToString() } }
                },
                null,
                new MvxRequestedBy(MvxRequestedByType.Bookmark));

            _presenter.Show(request, false);
        }

		public void ShowWebNotification(WebNotification notification)
		{
            // The URL and title come from the notification, the back action is Back, navigation
            // inside the page is enabled, and PresentationFactory.CreateModal requests modal
            // presentation.
            ShowViewModel<UniversalWebViewModel>(
                UniversalWebViewModel.CreateViewModelParametersBundle(notification.Url, null,
                    notification.Title, 
                    WebViewBackAction.Back, 
                    navigationEnabled: true),
                PresentationFactory.CreateModal());
        }
	}
}
