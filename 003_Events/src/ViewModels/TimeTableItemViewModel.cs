/*
 * View model for one timetable entry that wraps a BaseEventEntity kept in _source. It exposes the
 * entry's times converted to the current conference's time zone, along with its track, colour,
 * places, speakers, attachments and favourite state for binding. List rows are built with
 * CreateInstance from an EventShortEntity. Detail screens arrive through navigation with
 * Init(eventId), which loads the entity, and the id is saved to and restored from the state
 * bundle. Most getters read the conference manager's CurrentConference, so a conference must be
 * current before they are bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.Analytics;
using Events.DAL;
using Events.DAL.Accessors.Interface;
using Events.Domain.Entities;
using Events.EVResource;
using Events.PlatformBridge;
using Events.Services;
using Events.Utils;

namespace Events.ViewModels
{
    public class TimeTableItemViewModel : BaseConferenceViewModel
    {
        /// <summary>
        /// Returned through AdditionalText to pick the list row's extra icon from IsFavorite.
        /// </summary>
        private const string FavoriteIconName = "actionbar_favorite_true";
        private const string NonFavoriteIconName = "actionbar_favorite_false";
        
        /// <summary>
        /// Set by the protected constructors or by Init; almost every getter reads it, so it must
        /// be set before binding.
        /// </summary>
        protected BaseEventEntity _source;
        private bool _questionLoadingInProgress = false;
        private bool _isItemTouched = false;
        /// <summary>
        /// Set by Prepare so repeated calls from CreateInstance and Init do nothing more.
        /// </summary>
        private bool _prepared;

        /// <summary>
        /// Key under which SaveStateToBundle stores the source id and ReloadFromBundle reads it
        /// back.
        /// </summary>
        private const string _idKey = "TimeTableItemId";

        /// <summary>
        /// Only Event items can toggle favourite or open their own details; the enum's default
        /// value is Event.
        /// </summary>
        public enum ItemType
        {
            Event,
            CommonEvent,
            PlaceHolder
        };

        private readonly ITimeZoneProvider _timeZoneProvider = Mvx.Resolve<ITimeZoneProvider>();
        private readonly IConferenceManager _conferenceManager = Mvx.Resolve<IConferenceManager>();

        protected ITimeZoneProvider TimeZoneProvider
        {
            get { return _timeZoneProvider; }
        }

        public TimeTableItemViewModel(ISessionsAccessor sessionRepository)
        {
        }

        private TimeTableItemViewModel() : this(Mvx.Resolve<ISessionsAccessor>())
        {
        }

        /// <summary>
        /// The chained constructor first sets CommonEvent; this body then changes it to Event.
        /// </summary>
        protected TimeTableItemViewModel(EventShortEntity src) : this((BaseEventEntity) src)
        {
            EventType = ItemType.Event;
        }

        protected TimeTableItemViewModel(BaseEventEntity src) : this(Mvx.Resolve<ISessionsAccessor>())
        {
            EventType = ItemType.CommonEvent;
            _source = src;
        }

        #region для listview

        public override string AdditionalText
        {
            get {
                return IsFavorite ? FavoriteIconName : NonFavoriteIconName;
            }
        }

        public override bool ShowAdditional
        {
            get { return true; }
        }

        public override ICommand AdditionalClickCommand
        {
            get { return ToggleFavoriteCommand; }
        }

        #endregion

        /// <summary>
        /// The cast truncates, so a duration of 90.5 minutes gives 90.
        /// </summary>
        public int Minutes
        {
            get { return (int) Duration.TotalMinutes; }
        }

        public IResource ImageResource
        {
            // Looked up in the current conference's resources by the local file name of the source
            // image.
            get { return EVResources.CurrentConferenceResources.GetResource(_source.ImageFile.LocalName); }
        }

        public int Id
        {
            get { return _source.Id; }
        }

        public TimeSpan Duration
        {
            // Uses the real times rather than StartTimeUtc and EndTimeUtc; a real start at 10:00
            // and real end at 11:30 UTC give 1:30, so Minutes is 90.
            get { return _source.RealEndTimeUtc - _source.RealStartTimeUtc; }
        }

        public bool IsHaveSection
        {
            get
            {
                var shortSource = _source as EventShortEntity;
                // Checks only the source type and its track, not EventType as Section does.
                return shortSource != null && shortSource.TrackShort != null;
            }
        }

       /// <summary>
       /// Only Event items are checked for a track. An Event whose source is not an
       /// EventShortEntity has no section.
       /// </summary>
       public string Section
        {
            get
            {
                string trackShortName = null;
                if (EventType == ItemType.Event)
                {
                    var eventSource = _source as EventShortEntity;
                    if (eventSource != null && eventSource.TrackShort != null)
                        trackShortName = eventSource.TrackShort.Name;
                }
                return trackShortName;
            }
        }

        public List<string> Place
        {
            get
            {
                // Queries the location accessor on every read; with no locations the list holds
                // "None", so FirstPlace is never null.
                var locs = Mvx.Resolve<ILocationAccessor>().FindAllWithSession(_source).Select(location => location.Name).ToList();
                if (locs.Count == 0)
                    locs.Add("None");
                return locs;
            }
        }

        public List<AttachmentViewModel> Attachments
        {
            get
            {
                // Builds new AttachmentViewModel objects on each read, while HasAttachments reads
                // _source.Attachments directly.
                var attachmentEntities = Mvx.Resolve<IAttachmentAccessor>().FindAllWithSession(_source);
                return attachmentEntities.Select(attachment => new AttachmentViewModel(attachment)).ToList();
            }
        }

        public string FirstPlace
        {
            get
            {
                return Place.FirstOrDefault();
            }
        }

        #region Questions

        public string QuestionsTitle
        {
            // Shows the open label while the count is unknown or positive, and the ask label only
            // once the count is known to be zero.
            get { return !IsQuestionCountKnown || QuestionsCount > 0 ? Strings.EventQuestion_buttonOpen : Strings.EventQuestion_buttonAsk; }
        }

        public void ShowLoginViewModel()
        {
            var request = new MvxRequestedBy(MvxRequestedByType.UserAction, GetType().Name);
            ShowViewModel<AuthViewModel>(requestedBy: request);
        }

        /// <summary>
        /// -1 means not fetched yet; the value is written from the async fetch and read by
        /// bindings.
        /// </summary>
        private volatile int _questionsCount = -1;
        public int QuestionsCount
        {
            get
            {
                int result = 0;
                // The first read starts a fetch without waiting and returns 0; when the fetch ends
                // the setter raises change notifications, so bindings read again and get the real
                // count.
                if (_questionsCount == -1)
                {
                    SetQuestionsCountAsync();
                }
                else
                {
                    result = _questionsCount;
                }

                return result;
            }
            set {
                _questionsCount = value;
                // Raises every property derived from _questionsCount on the main thread, because
                // the setter is also called from the async fetch, and clears the loading flag.
                InvokeOnMainThread(() =>
                {
                    RaisePropertyChanged(() => QuestionsCount);
                    RaisePropertyChanged(() => QuestionsTitle);
                    RaisePropertyChanged(() => IsQuestionCountKnown);
                    RaisePropertyChanged(() => ShowQuestionCount);
                    RaisePropertyChanged(() => ShowEventQuestionsCommand);
                    RaisePropertyChanged(() => AdditionalClickCommand);

                    ShowQuestionLoading = false;
                });
            }
        }

        public bool IsQuestionCountKnown
        {
            get { return _questionsCount != -1; }
        }

        public bool ShowQuestionCount
        {
            // IsQuestionCountKnown is checked first, so this read never starts a fetch.
            get { return IsQuestionCountKnown && QuestionsCount > 0; }
        }

        public bool ShowQuestionLoading
        {
            get { return _questionLoadingInProgress; }
            set
            {
                _questionLoadingInProgress = value;
                InvokeOnMainThread(() =>
                {
                    RaisePropertyChanged(() => ShowQuestionLoading);
                });
            }
        }

        /// <summary>
        /// As async void, no exception reaches the caller. The questions are stored in the cache
        /// even when null, and the count is then set. On failure only the loading flag is cleared
        /// and _questionsCount stays -1, so the next read of QuestionsCount fetches again.
        /// </summary>
        private async void SetQuestionsCountAsync()
        {
            ShowQuestionLoading = true;
            try
            {
                var questions = await Mvx.Resolve<IEventQuestionsAccessor>().FetchAsync(_source.Id);
                Mvx.Resolve<IEventQuestionsCache>().AddQuestionsToCache(_source.Id, questions);
                // A null result is counted as zero questions.
                if (questions != null)
                    QuestionsCount = questions.Count();
                else
                    QuestionsCount = 0;
            }
            catch (Exception)
            {
                ShowQuestionLoading = false;
            }
        }

        #endregion

        /// <summary>
        /// Set by the constructors and again by CreateInstance.
        /// </summary>
        public ItemType EventType { get; protected set; }
        
        #region Startdate

        public DateTime RealStartTime
        {
            get
            {
                // Converts the real UTC start into the time zone of the current conference, looked
                // up by its id; this needs a non-null CurrentConference.
                return TimeZoneUtils.ConvertToTimeZone(_source.RealStartTimeUtc, TimeZoneProvider.GetConferenceTimeZone(_conferenceManager.CurrentConference.Id));
            }
        }

        public DateTime RealStartTimeUtc
        {
            get
            {
                return _source.RealStartTimeUtc;
            }
        }

        public string StartTimeString
        {
            get
            {
                // Same conversion as RealStartTime, formatted as a short time string.
                return TimeZoneUtils.ConvertToTimeZone(_source.RealStartTimeUtc, TimeZoneProvider.GetConferenceTimeZone(_conferenceManager.CurrentConference.Id)).ToShortTime();
            }
        }

        public string EndTimeString
        {
            get
            {
                return TimeZoneUtils.ConvertToTimeZone(_source.RealEndTimeUtc, TimeZoneProvider.GetConferenceTimeZone(_conferenceManager.CurrentConference.Id)).ToShortTime();
            }
        }

        #endregion

        public IEnumerable<ContactsListItem> Speakers
        {
            get
            {
                // Wraps each speaker in a new ContactsListItem on every read.
                return _source.SpeakersList.Select(c => new ContactsListItem(c, false)).ToList();
            }
        }

        public bool HasSpeakers
        {
            get
            {
                return _source.SpeakersList.Any();
            }
        }

        public bool HasAttachments
        {
            get
            {
                return _source.Attachments.Any();
            }
        }

        public bool RatingEnabled
        {
            get
            {
                return _source.RatingEnabled;
            }
        }

        public bool QuestionsEnabled
        {
            get
            {
                return _source.QuestionsEnabled;
            }
        }

        public string EventTitle
        {
            get
            {
                return _source.Title;
            }
        }

        #region свойства представления
        public bool HasTrack
        {
            get
            {
                // Follows Section, so it is true only for Event items whose source has a track.
                return Section != null;
            }
        }

        public string Color
        {
            get
            {
                // The track colour wins over the event's own colour. Sources that are not an
                // EventShortEntity, or whose colour is null or empty, fall back to grey, so a row
                // with no track and a blank colour shows #808080.
                string color = string.Empty;
                var shortSource = _source as EventShortEntity;
                if (shortSource != null)
                {
                    if(shortSource.TrackShort != null)
                        color = shortSource.TrackShort.Color;
                    else
                        color = shortSource.Color;
                }
                if (color == null || color == string.Empty)
                {
                    color = "#808080";
                }

                return color;
            }
        }

        public DateTime StartTimeUtc
        {
            get
            {
                // The scheduled start, unlike RealStartTimeUtc, which is the real one.
                return _source.StartTimeUtc;
            }
        }

        public DateTime EndTimeUtc
        {
            get
            {
                return _source.EndTimeUtc;
            }
        }

        public DateTime StartTime
        {
            get
            {
                return TimeZoneUtils.ConvertToTimeZone(_source.StartTimeUtc, TimeZoneProvider.GetConferenceTimeZone(_conferenceManager.CurrentConference.Id));
            }
        }

        public DateTime EndTime
        {
            get
            {
                return TimeZoneUtils.ConvertToTimeZone(_source.EndTimeUtc, TimeZoneProvider.GetConferenceTimeZone(_conferenceManager.CurrentConference.Id));
            }
        }
        
        public string Description
        {
            get
            {
                // Only EventEntity sources carry a description; for any other source this is null
                // and HasDescription is false.
                var eventSource = _source as EventEntity;
                return eventSource != null ? eventSource.Description : null;
            }
        }

        public bool HasDescription
        {
            get { return !string.IsNullOrWhiteSpace(Description); }
        }

        public string ImageUrl
        {
            get
            {
                return _source.ImagePath;
            }
        }

        public string Image
        {
            get
            {
                return _source.Image;
            }
        }

        public string Thumbnail
        {
            get
            {
                // Sources that are not an EventShortEntity fall back to the full Image.
                EventShortEntity shortSource = _source as EventShortEntity;
                if (shortSource != null)
                    return shortSource.Thumbnail;
                return Image;
            }
        }

        public bool IsFavorite
        {
            get
            {
                // Favourite state is whether the source id is stored under FavoriteKey in the
                // current conference's IdStorage, so it is per conference and recomputed on each
                // read.
                return _conferenceManager.CurrentConference.IdStorage.ContainsIdForKey(_source.Id, IdStorageKeys.FavoriteKey);
            }
            set
            {
                if (IsFavorite != value)
                {
                    //если собираемся менять, то трекаем событие. Если нет - смысла трекать нет
                    var analyticsService = Mvx.Resolve<IAnalyticsService>();
                    if (analyticsService != null)
                    {
                        if (value)
                            analyticsService.TrackFavoriteMarkedEvent("From Session Details", _source.Title);
                        else
                            analyticsService.TrackFavoriteRemovedEvent("From Session Details", _source.Title);
                    }
                }

                // The storage update and notifications run even when the value is unchanged; only
                // the analytics call is skipped.
                if (value)
                    _conferenceManager.CurrentConference.IdStorage.AddIdForKey(_source.Id, IdStorageKeys.FavoriteKey);
                else
                    _conferenceManager.CurrentConference.IdStorage.RemoveIdForKey(_source.Id, IdStorageKeys.FavoriteKey);

                RaisePropertyChanged(() => IsFavorite);
                // AdditionalText depends on IsFavorite, so the row icon updates too.
                RaisePropertyChanged(() => AdditionalText);
            }
        }

        public bool IsItemTouched
        {
            get
            {
                return _isItemTouched;
            }
            set
            {
                _isItemTouched = value;
                RaisePropertyChanged(() => IsItemTouched);
                // FronColorAlpha is derived from IsItemTouched and must be raised with it.
                RaisePropertyChanged(() => FronColorAlpha);
            }
        }

        public float FronColorAlpha
        {
            get
            {
                // Dims the row to 60% opacity while it is pressed.
                if (IsItemTouched)
                    return 0.6f;

                return 1.0f;
            }
        }

        public override string Title
        {
            get
            {
                // The same report string for every item; the entry's own title is EventTitle.
                return Strings.Title_report;
            }
        }

        public ICommand ShowSelfCommand
        {
            get
            {
                // A new command is built on each read; CanShowSelf enables it only for Event
                // items.
                return new MvxCommand(ShowSelf, CanShowSelf);
            }
        }

        public ICommand ToggleFavoriteCommand
        {
            get
            {
                // CanToggleFavorite limits toggling to Event items.
                return new MvxCommand(ToggleFavorite, CanToggleFavorite);
            }
        }

        public ICommand ReportItemTouch
        {
            get
            {
                // ReportItemTouch and ReportItemUntouch together drive IsItemTouched for the
                // pressed look.
                return new MvxCommand(OnTouch);
            }
        }

        public ICommand ReportItemUntouch
        {
            get
            {
                return new MvxCommand(OnUntouch);
            }
        }

        public ICommand ShowEventQuestionsCommand
        {
            get
            {
                // Has no can-execute check, so it stays enabled whether or not the count is known.
                return new MvxCommand(ShowEventQuestions);
            }
        }
        #endregion

        #region Методы команд
        private void ToggleFavorite()
        {
            // Goes through the IsFavorite setter so analytics and notifications run.
            IsFavorite = !IsFavorite;
        }

        private bool CanToggleFavorite()
        {
            return EventType == ItemType.Event;
        }

        private void ShowSelf()
        {
            var req = new MvxRequestedBy(MvxRequestedByType.UserAction);
            // The eventId property of this object is the navigation parameter that the new view
            // model receives in Init(int eventId).
            var parameters = new { eventId = _source.Id };
            ShowViewModel<TimeTableItemViewModel>(parameters, requestedBy: req);
            Mvx.Resolve<IAnalyticsService>().TrackSessionDetailsViewedEvent(string.Empty, _source.Title);
        }

        private void ShowEventQuestions()
        {
            var req = new MvxRequestedBy(MvxRequestedByType.UserAction);
            var parameters = new { eventId = _source.Id };
            ShowViewModel<EventQuestionListViewModel>(parameters, requestedBy: req);
            Mvx.Resolve<IAnalyticsService>().TrackQuestionsViewedEvent(string.Empty, _source.Title);
        }

        private bool CanShowQuestions()
        {
            return IsQuestionCountKnown;
        }

        public void OnTouch()
        {
            IsItemTouched = true;
        }

        public void OnUntouch()
        {
            IsItemTouched = false;
        }

        private bool CanShowSelf()
        {
            return EventType == ItemType.Event;
        }
        #endregion


        /// <summary>
        /// Resets the count to unknown and raises notifications, so the next bound read of
        /// QuestionsCount starts a fresh fetch.
        /// </summary>
        public void ReloadQuestionsCount()
        {
            QuestionsCount = -1;
        }

        private void Prepare()
        {
            if (_prepared)
                return;
            _prepared = true;
        }

        public void Init(int eventId)
        {
            Prepare();
            DisposeOnPop = true;
            // Replaces _source with the entity found by id; EventType is not set here.
            _source = Mvx.Resolve<ISessionsAccessor>().Find(eventId);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            // Restores only when the key is present; an id that fails to parse is ignored and no
            // source is loaded.
            if (state != null && state.Data != null && state.Data.ContainsKey(_idKey))
            {
                try
                {
                    var id = int.Parse(state.Data[_idKey]);
                    Init(id);
                }
                catch (FormatException)
                {
                }
            }
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // Reads _source.Id, so the source must be set before state is saved.
            bundle.Data.Add(_idKey, _source.Id.ToString());
        }

        public static TimeTableItemViewModel CreateInstance(EventShortEntity src)
        {
            // The constructor already sets Event; this sets it again and marks the instance
            // prepared.
            var result = new TimeTableItemViewModel(src);
            result.EventType = ItemType.Event;
            result.Prepare();
            return result;
        }

        public override string ToString()
        {
            // Uses StartTime, so it also needs a current conference; an empty string replaces a
            // null title.
            return string.Format("[TimeTableItem_{0} title={1} start={2}", EventType, EventTitle ?? string.Empty, StartTime.ToString("MM.dd HH:mm zzz"));
        }
    }
}
