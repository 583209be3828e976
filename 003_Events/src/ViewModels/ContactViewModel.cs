/*
 * Presents one conference contact, a speaker or an attendee, to a view. Init loads the
 * ContactEntity by id into _model, and nearly every property and command reads from it, so Init
 * must run before they are used. Commands forward to ISystemServices for mail, calls, messages,
 * contacts and social links, and are cached after first creation, except the two meeting commands,
 * which are rebuilt on each read. Favorite state lives in the conference IdStorage: ToggleFavorite
 * writes there, and a notification observer registered in Init copies it back into IsFavorite.
 * Meeting actions are gated by the Networking feature and the meeting status, and open a
 * UniversalWebViewModel on a composed URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.Analytics;
using Events.Components;
using Events.Components.Impl;
using Events.Conference;
using Events.DAL;
using Events.Domain.Entities;
using Events.Logging;
using Events.Services;
using Events.Utils;

namespace Events.ViewModels
{

	public partial class ContactViewModel
		: BaseConferenceViewModel
	{

		public int Id { get { return _model.Id; } }

		public string FirstName { get { return _model.FirstName; } }

		public string LastName { get { return _model.LastName; } }

		/// <summary>
		/// Formats the last name first: FirstName "Ann" and LastName "Lee" give "Lee Ann". A null
		/// part becomes empty, which leaves a leading or trailing space.
		/// </summary>
		public string FullName { get { return string.Format("{1} {0}", _model.FirstName ?? string.Empty, _model.LastName ?? string.Empty); } }

		/// <summary>
		/// Puts the first name first, so the same contact gives "Ann Lee".
		/// </summary>
		public string ReverseName { get { return string.Format("{0} {1}", _model.FirstName ?? string.Empty, _model.LastName ?? string.Empty); } }

		/// <summary>
		/// Nulls here format as empty strings, and the last name is wrapped in bold tags.
		/// </summary>
		public string FullNameHtml { get { return string.Format("{0} <b>{1}</b>", _model.FirstName, _model.LastName); } }

		public bool HasEmail { get { return !string.IsNullOrWhiteSpace(_model.Email); } }

		public string Email { get { return _model.Email; } }

		public string Thumbnail { get { return _model.ThumbnailName != null ? _model.ThumbnailName : null; } }

		public string ThumbnailUrl { get { return _model.ThumbnailPath; } }

		public string ImageUrl { get { return _model.ImagePath; } }

		public string Image { get { return _model.ImageName; } }

		public string Company { get { return _model.Company; } }

		private bool _isItemTouched;
		/// <summary>
		/// FronColorAlpha returns this value while the item is touched and 0 otherwise.
		/// </summary>
		private const float DefaultAlpha = 0.6f;

		public bool IsItemTouched
		{
			get
			{
				return _isItemTouched;
			}
			set
			{
				_isItemTouched = value;
				// FronColorAlpha is derived from IsItemTouched, so its change is raised too;
				// otherwise bound views would keep the old alpha.
				RaisePropertyChanged<bool>(() => IsItemTouched);
				RaisePropertyChanged<float>(() => FronColorAlpha);
			}
		}

		public float FronColorAlpha
		{
			get
			{
				return IsItemTouched ? ContactViewModel.DefaultAlpha : 0.0f;
			}
		}

        #region Commands

        #region OpenSocial
        #region " VK "

        public string VKName { get { return GetSocialNameFromUrl(_model.VKAccount); } }
        /// <summary>
        /// A link counts as valid only when it is a well-formed absolute URI and yields a non-empty
        /// name; the Twitter and Facebook pairs below follow the same rule.
        /// </summary>
        public bool HasValidVK { get { return IsSocialUrlValid(_model.VKAccount) && !string.IsNullOrEmpty(VKName); } }

        private MvxCommand _openVKCommand;
        public ICommand OpenVKCommand
        {
            get
            {
                // The command is built once and cached, and its CanExecute re-reads HasValidVK
                // each time it is queried.
                return _openVKCommand ?? (_openVKCommand = new MvxCommand(
                    () => _systemServices.OpenUrl(_model.VKAccount), () => HasValidVK));
            }
        }

        #endregion

        #region " Twitter "

        public string TwitterName { get { return GetSocialNameFromUrl(_model.TwitterAccount); } }
        public bool HasValidTwitter { get { return IsSocialUrlValid(_model.TwitterAccount) && !string.IsNullOrEmpty(TwitterName); } }

        private MvxCommand _openTwitterCommand;
        public ICommand OpenTwitterCommand
        {
            get
            {
                return _openTwitterCommand ?? (_openTwitterCommand = new MvxCommand(
                    () => _systemServices.OpenUrl(_model.TwitterAccount), () => HasValidTwitter));
            }
        }

        #endregion

        #region " Facebook "

        public string FacebookName { get { return GetSocialNameFromUrl(_model.FacebookAccount); } }
        public bool HasValidFacebook { get { return IsSocialUrlValid(_model.FacebookAccount) && !string.IsNullOrEmpty(FacebookName); } }

        private MvxCommand _openFacebookCommand;
        public ICommand OpenFacebookCommand
        {
            get
            {
                return _openFacebookCommand ?? (_openFacebookCommand = new MvxCommand(
                    () => _systemServices.OpenUrl(_model.FacebookAccount), () => HasValidFacebook));
            }
        }

        #endregion

        /// <summary>
        /// Returns the last path segment of an absolute URL. A path of /people/jdoe splits into
        /// "/", "people/" and "jdoe" and gives "jdoe", while /jdoe/ gives "jdoe/" with its slash.
        /// Null, blank, relative or root-only input is returned unchanged, and so is the input
        /// after any exception, which is logged.
        /// </summary>
        private string GetSocialNameFromUrl(string url)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(url) || !Uri.IsWellFormedUriString(url, UriKind.Absolute))
                    return url;

                var uri = new Uri(url, UriKind.Absolute);
                // A root-only path has the single segment "/", which holds no name.
                if (uri.Segments.Length <= 1) return url;

                return uri.Segments.Last();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return url;
            }
        }

        private bool IsSocialUrlValid(string url)
        {
            // Only the form of the URL is checked; nothing is fetched.
            return url != null && Uri.IsWellFormedUriString(url, UriKind.Absolute);
        }
        #endregion

		[Obsolete("Not used now")]
		public string CityImage { get { return null; } }

		private List<TimeTableItemViewModel> _events;
		public List<TimeTableItemViewModel> Events
		{
			get
			{
				// Sessions are queried once from the session accessor on first read and cached, so
				// later changes to the speaker's sessions do not reach this instance.
				return _events ?? (_events = _sessionAccessor.AllForSpeakerId (_model.Id)
					.Select(TimeTableItemViewModel.CreateInstance).ToList());
			}
		}

		public ICommand SpeakerItemTouch { get { _speakerItemTouchCommand = _speakerItemTouchCommand ?? new MvxCommand (OnTouch); return _speakerItemTouchCommand; } }
		private MvxCommand _speakerItemTouchCommand;

		public ICommand SpeakerItemUntouch { get { _speakerItemUntouchCommand = _speakerItemUntouchCommand ?? new MvxCommand (OnUntouch); return _speakerItemUntouchCommand; } }
		private MvxCommand _speakerItemUntouchCommand;

		public ICommand ToggleFavoriteCommand { get { _toggleFavoriteCommand = _toggleFavoriteCommand ?? new MvxCommand (ToggleFavorite); return _toggleFavoriteCommand; } }
		private MvxCommand _toggleFavoriteCommand;

		/// <summary>
		/// Enabled only when Email passes ValidateEmail, which is stricter than the non-blank test
		/// in HasEmail.
		/// </summary>
		public ICommand SendMailCommand { get { _sendMailCommand = _sendMailCommand ?? new MvxCommand (() => _systemServices.OpenMailApp (Email), () => ValidateEmail (Email)); return _sendMailCommand; } }
		private MvxCommand _sendMailCommand;

		public ICommand CallCommand { get { _callCommand = _callCommand ?? new MvxCommand (() => _systemServices.PhoneCall (PhoneNumber), () => ValidateNumber (PhoneNumber)); return _callCommand; } }
		private MvxCommand _callCommand;

		public ICommand SendMessageCommand { get { _sendMessageCommand = _sendMessageCommand ?? new MvxCommand (() => _systemServices.SendMessage (PhoneNumber), () => ValidateNumber (PhoneNumber)); return _sendMessageCommand; } }
		private MvxCommand _sendMessageCommand;

		/// <summary>
		/// The command is gated on the phone number, not on email or name, so a contact without a
		/// phone cannot be added.
		/// </summary>
		public ICommand AddToContactsCommand { get { _addToContactsCommand = _addToContactsCommand ?? new MvxCommand (() => _systemServices.AddContact (_model), () => ValidateNumber (PhoneNumber)); return _addToContactsCommand; } }
		private MvxCommand _addToContactsCommand;

		#endregion

		private readonly IConference _conference;

		private readonly IContactAccessor _contactAccessor;

		private readonly NotificationCenter _notificationCenter;

		private readonly ILogger _logger;

		private readonly ISystemServices _systemServices;

		private readonly ISessionsAccessor _sessionAccessor;

		private readonly IComponentManager _componentManager;

		private readonly IMeetingAccessor _meetingAccessor;

		private ContactEntity _model;


		public override string Title
		{
			get
			{
				// Contacts with the Guest role get the attendee title; every other role gets the
				// speaker title.
				return _model.Role == ContactEntity.ContactRole.Guest ? Strings.Title_attendee : Strings.Title_speaker;
			}
		}

        public ContactViewModel(IConference conference,
            IContactAccessor contactAccessor,
            NotificationCenter notificationCenter,
            ILogger logger,
            IAnalyticsService analiticsService,
            ISystemServices systemServices,
            ISessionsAccessor sessionAccessor,
		    IComponentManager componentManager,
            IMeetingAccessor meetingAccessor)
        {
            _conference = conference;
            _contactAccessor = contactAccessor;
            _notificationCenter = notificationCenter;
            _logger = logger;
            _systemServices = systemServices;
            _sessionAccessor = sessionAccessor;
            _componentManager = componentManager;
            _meetingAccessor = meetingAccessor;
            _conference = conference;
        }

	    /// <summary>
	    /// No meeting record means status None; RefreshStatus reloads the meeting.
	    /// </summary>
	    public ContactNetworkingStatus NetworkingStatus => _model.Meeting == null ? ContactNetworkingStatus.None : _model.Meeting.Status;

	    public string MeetingSuggestedTimeString => _model.Meeting == null ? null : _model.Meeting.SuggestedTimeString;

	    /// <summary>
	    /// Set in Init and by the favorites observer, and only the observer raises a change
	    /// notification.
	    /// </summary>
	    public bool IsFavorite { get; private set; }

		public string City { get { return _model.City ?? string.Empty; } }

		public string Description { get { return _model.Description; } }

		public bool HasDescription { get { return !string.IsNullOrWhiteSpace(Description); } }

		public bool HasReports
		{
			get
			{
				// Reading this runs the Events query on first use.
				return Events != null && Events.Any();
			}
		}

		public bool ShouldSplitView
		{
			get
			{
				return HasReports && HasDescription;
			}
		}

		public bool HasPosition { get { return !string.IsNullOrWhiteSpace(Position); } }

		public bool HasCompany { get { return !string.IsNullOrWhiteSpace(Company); } }

		public string Position { get { return _model.Position; } }

		public string PhoneNumber { get { return _model.Phone; } }

		public bool HasPhoneNumber { get { return ValidateNumber(PhoneNumber); } }

        #region methods

		[Obsolete("Use `ContactsListItem' type for list instead `ContactViewModel'")]
		public static ContactViewModel CreateForSpeaker(ContactEntity model)
		{
			// Constructed through the IoC container so that the constructor's services are
			// injected, then loaded with Init.
			var viewModel = Mvx.IocConstruct<ContactViewModel>();
			viewModel.Init(model.Id);
			return viewModel;
		}

        /// <summary>
        /// Must run before the data properties are read, since they all dereference _model. It
        /// loads the contact by id, reads its current favorite state and subscribes to favorite
        /// changes.
        /// </summary>
        public void Init(int speakerId)
		{
			_model = _contactAccessor.Find<ContactEntity>(speakerId);
			IsFavorite = _conference.IdStorage.ContainsIdForKey(Id, IdStorageKeys.FavoriteAttendeeKey);

			// The second delegate filters notifications. Only those sent by an IdStorage whose
			// UserInfo conference id equals this conference's id reach the handler, which re-reads
			// the storage and raises IsFavorite.
			_notificationCenter.AddObserverForNotification(StandartNotificationsList.FavoriteAttendeesHasChanged,
				(sender, e) =>
					{
						var storage = (IdStorage)sender;
						IsFavorite = storage.ContainsIdForKey(Id, IdStorageKeys.FavoriteAttendeeKey);
						RaisePropertyChanged(() => IsFavorite);
					},
				(sender, e) =>
					sender is IdStorage && _conference.Id == (int)e.UserInfo[StandartNotificationKeys.ConferenceId],
				null);
		}

		/// <summary>
		/// The storage announces the change, and the observer set up in Init updates IsFavorite.
		/// </summary>
		void ToggleFavorite()
		{
			if (IsFavorite)
				_conference.IdStorage.RemoveIdForKey(Id, IdStorageKeys.FavoriteAttendeeKey);
			else
				_conference.IdStorage.AddIdForKey(Id, IdStorageKeys.FavoriteAttendeeKey);
		}

		public void OnTouch()
		{
			IsItemTouched = true;
		}

		public void OnUntouch()
		{
			IsItemTouched = false;
		}

		private bool ValidateNumber(string number)
		{
			// Any non-blank string counts as a phone number; no format is checked.
			return !string.IsNullOrWhiteSpace(number);
		}

		private bool ValidateEmail(string email)
		{
			if(string.IsNullOrWhiteSpace(email))
			{
				return false;
			}
			// Lower-casing first lets the pattern list only lowercase letters.
			email = email.ToLowerInvariant();
			// The domain must end in one of the listed names or in any two letters. A domain
			// ending in .museum matches, while one ending in .local fails because that ending is
			// neither listed nor two letters.
			var myRegex = new Regex("^[-a-z0-9!#$%&'*+/=?^_`{|}~]+(?:\\.[-a-z0-9!#$%&'*+/=?^_`{|}~]+)*@(?:[a-z0-9]([-a-z0-9]{0,61}[a-z0-9])?\\.)*(?:aero|arpa|asia|biz|cat|com|coop|edu|gov|info|int|jobs|mil|mobi|museum|name|net|org|pro|tel|travel|[a-z][a-z])$");
			var result = myRegex.Match(email);
			return result.Success;
		}

		public void RefreshStatus()
		{
			// The meeting is re-fetched for this contact and every property is re-raised, so
			// bindings reread NetworkingStatus, the suggested time and the meeting commands.
			_model.Meeting = _meetingAccessor.FindWithContact(_model);
			RaiseAllPropertiesChanged();
		}

	    #endregion

        #region " Meeting "

		public string ConferenceColor
		{
			get
			{
				return _conference.Settings.ConferenceColor;
			}
		}

        #region Create appointment

		public ICommand MakeAppointmentCommand
		{
			get
			{
				// Built anew on every read rather than cached like the commands above.
				return new MvxCommand(MakeAppointment, CanMakeAppointment);
			}
		}

		private static IMvxBundle CreateNewAppointmentBundle(IConference conference, int invitedAttendeeId)
		{
			var url = Components.NetworkingComponent.UriComposer.AttendeeNewMeeting(conference, invitedAttendeeId);
			// Differs from CreateMeetingBundle only in the URL and in passing an empty string
			// where that method passes Strings.Title_meeting.
			return UniversalWebViewModel.CreateViewModelParametersBundle(url.AbsoluteUri, string.Empty, string.Empty, WebViewBackAction.Back, null, false, true, null, false, false, true);
		}

		private void MakeAppointment ()
		{
			var bundle = CreateNewAppointmentBundle (_conference, Id);
			// Opened with a Bookmark requested-by marker, as the meeting status page is.
			ShowViewModel<UniversalWebViewModel> (bundle, null, new MvxRequestedBy (MvxRequestedByType.Bookmark));
		}

		private bool CanMakeAppointment()
		{
			bool networkingEnabled = _componentManager.IsFeatureEnabled ("Networking");
			// An appointment can be proposed only when there is no meeting or the last one was
			// cancelled. Cancelled also enables NetworkingStatusCommand, while None enables only
			// this command.
			bool validStatus = NetworkingStatus == ContactNetworkingStatus.Cancelled
				|| NetworkingStatus == ContactNetworkingStatus.None;
			return networkingEnabled && validStatus;
		}

        #endregion

        #region Meeting status

		public ICommand NetworkingStatusCommand
		{
			get
			{
				return new MvxCommand (OpenMeetingStatus, CanOpenMeetingStatus);
			}
		}

		private static IMvxBundle CreateMeetingBundle(IConference conference, int meetingId)
		{
			var url = Components.NetworkingComponent.UriComposer.AttendeeMeetingStatus(conference, meetingId);
			return UniversalWebViewModel.CreateViewModelParametersBundle(url.AbsoluteUri, string.Empty, Strings.Title_meeting, WebViewBackAction.Back, null, false, true, null, false, false, true);
		}

		private void OpenMeetingStatus()
		{
			var meeting = _model.Meeting;
			// Every status that CanOpenMeetingStatus accepts implies a meeting exists; this check
			// covers calls made without consulting CanExecute.
			if (meeting == null)
			{
				return;
			}
			var bundle = CreateMeetingBundle(_conference, meeting.Id);
			ShowViewModel<UniversalWebViewModel>(bundle, null, new MvxRequestedBy(MvxRequestedByType.Bookmark));
		}

		private bool CanOpenMeetingStatus()
		{
			// Both meeting commands require the feature named "Networking" to be enabled in the
			// component manager.
			bool networkingEnabled = _componentManager.IsFeatureEnabled ("Networking");
			bool validStatus = NetworkingStatus == ContactNetworkingStatus.Confirmed
				|| NetworkingStatus == ContactNetworkingStatus.Cancelled
				|| NetworkingStatus == ContactNetworkingStatus.NeedConfirmation
				|| NetworkingStatus == ContactNetworkingStatus.WaitConfirmation;
			return networkingEnabled && validStatus;
		}

        #endregion

        #endregion


    }

}
