/*
 * Backs a conference list screen that switches between a home page list and a search mode. Start
 * loads the home page sections in the background into Items. StartSearch clears the list and
 * cancels home loading; after that, each SearchString change of at least three characters runs a
 * search, as does the submit command with any non-blank text, and the search results replace Items
 * as two sections. CancelSearch returns to normal mode, cancels the pending search and reloads the
 * home page. Items is always changed on the main thread, and the view mode is saved to and
 * restored from the state bundle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Events.AppSettings;
using Events.Data.DTO;
using Events.DataBindings;
using Events.DAL;
using Events.DAL.Accessors.Interface;
using Events.Logging;
using Events.Net;
using Events.Net.Reachability;
using Events.Services;
using Events.ValuesConversion;
using Cirrious.CrossCore.UI;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Plugins.WebBrowser;
using System.Windows.Input;

namespace Events.ViewModels
{
    public partial class MultiEventListViewModel : MvxViewModel
    {
        /// <summary>
        /// Raised by Retry instead of loading when the reachability service reports no internet
        /// connection.
        /// </summary>
        public event EventHandler FetchRetryFailed;
        /// <summary>
        /// Raised only by StartSearch, on the switch from Normal to Searching.
        /// </summary>
        public event EventHandler SearchStarted;
        /// <summary>
        /// Raised by CancelSearch after the list and search text have been cleared.
        /// </summary>
        public event EventHandler SearchEnded;

        private MvxCommand<ConferenceViewModel> _itemSelectedCommand;
        private MvxCommand _submitSearchCommand;
        private MvxCommand _scanQRCodeCommand;
        private MvxCommand _cancelSearchCommand;
        private MvxCommand _searchRequestedCommand;
        private MvxCommand _retryCommand;
        private string _searchString;
        private MvxCommand<ConferencesListItem> _listItemClick;
        /// <summary>
        /// Typed text shorter than this is ignored unless the submit command forces the search; for
        /// example, "ab" runs only on submit.
        /// </summary>
        private const int MinSearchStringLength = 3;
        /// <summary>
        /// Key under which the name of Mode is stored in the state bundle.
        /// </summary>
        private const string KeyStateViewmode = "ConferencesViewModel#viewModel";
        private readonly IConferenceAccessor _conferenceAccessor;
        private readonly IConferenceSearchDAO _searchDAO;
        private readonly IConferencesHomePageDAO _homePageDAO;
        private readonly ILogger _logger;
        private readonly INetworkReachability _reachabilityService;
        private readonly IAppSettings _appSettings;
        /// <summary>
        /// Token source of the most recent search; ResetSearch cancels it before a new search
        /// replaces it.
        /// </summary>
        private CancellationTokenSource _searchCancellation;
        private ConferencesHomePageLoader _homePageLoader;
        private ViewMode _viewMode;
        private bool _isLoadingContent;

        /// <summary>
        /// Cleared and refilled in place on the main thread by the home load, search and
        /// mode-change paths.
        /// </summary>
        private SimpleObservableCollection<ConferenceSectionItem> _items = new SimpleObservableCollection<ConferenceSectionItem>();

        public SimpleObservableCollection<ConferenceSectionItem> Items
        {
            get { return _items; }
            private set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        public MultiEventListViewModel(
            IConferenceAccessor conferenceAccessor,
            IPreviewConferenceService previewConferenceService,
            IAppSettings appSettings,
            IConferenceSearchDAO searchDAO,
            IConferencesHomePageDAO homePageDAO,
            ILogger logger,
            INetworkReachability reachabilityService)
        {
            _conferenceAccessor = conferenceAccessor;
            _searchDAO = searchDAO;
            _homePageDAO = homePageDAO;
            _logger = logger;
            _reachabilityService = reachabilityService;
            _appSettings = appSettings;
        }

        public void Init()
        {
            // Each new navigation starts in Normal mode; ReloadFromBundle can overwrite this with
            // a saved mode.
            _viewMode = ViewMode.Normal;
        }

        public override void Start()
        {
            base.Start();
            // Runs the home page load on a thread-pool thread, so Start returns at once.
            Task.Run(async () => await LoadHomePageAsync());
        }

        private void ResetHomeLoading()
        {
            // Cancels and disposes the current home loader, if there is one, and clears the field
            // so a later call finds nothing to cancel.
            if (_homePageLoader != null)
            {
                _homePageLoader.Cancel();
                _homePageLoader.Dispose();
                _homePageLoader = null;
            }
        }

        private async Task LoadHomePageAsync()
        {
            // Stored in a field so that ResetHomeLoading can cancel this loader while FetchAsync
            // is still pending.
            _homePageLoader = new ConferencesHomePageLoader(_homePageDAO, _conferenceAccessor);
            var conferences = await _homePageLoader.FetchAsync();
            // Materialises the sequence once, so Any and AddRange do not enumerate it twice.
            var conferenceSections = conferences as ICollection<ConferenceSectionItem> ?? conferences.ToList();
            // An empty result leaves the current Items untouched instead of clearing them.
            if (conferenceSections.Any())
            {
                InvokeOnMainThread(() =>
                {
                    Items.Clear();
                    Items.AddRange(conferenceSections);
                    RaiseAllPropertiesChanged();
                });
            }
        }

        public bool SearchNotFound
        {
            get
            {
                // True only in search mode when no section has any item. For example, right after
                // StartSearch clears Items, or after a search returns two empty sections, this is
                // true. Outside search mode it is always false.
                var isSearchMode = Mode == ViewMode.Searching;
                var itemsNotEmpty = false;
                if (isSearchMode)
                {
                    itemsNotEmpty = Items.Any(i => i.Items.Any());
                }

                return isSearchMode && !itemsNotEmpty;
            }
        }

        private void DoSelectItem(ConferenceViewModel item)
        {
            // Delegates to the item's own OpenCommand and passes no parameter.
            item.OpenCommand.Execute(null);
        }

        private void DoDeleteItem(ConferenceViewModel item)
        {
            // An id with no stored conference is ignored.
            var conference = _conferenceAccessor.GetById(item.ConferenceId);
            if (conference != null)
            {
                _conferenceAccessor.DeleteConference(conference);
            }
        }

        public ICommand ItemSelectedCommand
        {
            get
            {
                // Each command is created on first access and reused afterwards, so bindings
                // always get the same instance.
                return _itemSelectedCommand = _itemSelectedCommand ?? new MvxCommand<ConferenceViewModel>(DoSelectItem);
            }
        }

        public ICommand SubmitSearchCommand
        {
            get
            {
                // Passes force as true, so a submitted query of one or two characters still runs;
                // blank text does not.
                return _submitSearchCommand = _submitSearchCommand ?? new MvxCommand(() => SearchConferences(SearchString, true));
            }
        }

        public ICommand ScanQRCodeCommand
        {
            get
            {
                return _scanQRCodeCommand = _scanQRCodeCommand
                    ?? new MvxCommand(ScanQRCode);
            }
        }

        public ICommand CancelSearchCommand
        {
            get
            {
                return _cancelSearchCommand = _cancelSearchCommand
                    ?? new MvxCommand(CancelSearch);
            }
        }


        public ICommand SearchRequestedCommand
        {
            get
            {
                return _searchRequestedCommand = _searchRequestedCommand
                    ?? new MvxCommand(StartSearch);
            }
        }

        public ICommand RetryCommand
        {
            get
            {
                return _retryCommand = _retryCommand
                    ?? new MvxCommand(Retry, () => !IsLoadingContent);
            }
        }

        async private void SearchConferences(string searchString, bool force = false)
        {
            // With force false, "ab" returns here, and with force true it searches; null or
            // whitespace-only text always returns.
            if (string.IsNullOrWhiteSpace(searchString) || (searchString.Length < MinSearchStringLength && !force))
            {
                return;
            }

            try
            {
                // Cancels the previous search and any home load before this search starts.
                ResetSearch();
                ResetHomeLoading();
                var searchCancellation = new CancellationTokenSource();
                // The local keeps this search's token even after a newer search replaces the
                // field.
                _searchCancellation = searchCancellation;
                var searchResult = await _searchDAO.Search(searchString, searchCancellation.Token).ConfigureAwait(false);

                // Null lists from the service become empty ones, so the projections and loop below
                // never meet null.
                searchResult.Featured = searchResult.Featured ??
                                        new List<ConferenceDescription>();

                searchResult.Result = searchResult.Result ??
                                      new List<ConferenceDescription>();

                var conferencesViewModels = searchResult.Result.Select(c => new ConferenceViewModel(c)).ToList();
                var featuredViewModel = searchResult.Featured.Select(c => new ConferenceViewModel(c)).ToList();

                // Only the regular results are stored through the accessor; featured ones are
                // shown but not stored.
                foreach (var conferenceDescription in searchResult.Result)
                {
                    _conferenceAccessor.PutConferenceDescription(conferenceDescription, false);
                }

                // ConfigureAwait(false) may leave the code off the UI thread, so the collection is
                // changed on the main thread. The untitled section holds the results and the
                // "featured" section holds the featured list; both are added even when empty.
                InvokeOnMainThread(() =>
                {
                    Items.Clear();
                    Items.Add(new ConferenceSectionItem(null, conferencesViewModels));
                    Items.Add(new ConferenceSectionItem("featured", featuredViewModel));
                    RaisePropertyChanged(() => SearchNotFound);
                });
            }
            catch (WebException)
            {
                // A failed search is only logged, and Items keeps what it showed before.
                _logger.Warning("Failed to search: web exception");
            }
            catch (TaskCanceledException)
            {
                // A cancelled search ends here and leaves Items unchanged.
                _logger.Debug("Task cancelled");
            }
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // Stores the enum name, for example "Searching", which ReloadFromBundle parses back.
            bundle.Data[KeyStateViewmode] = Mode.ToString();
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            string vidString;
            if (state != null && state.Data.TryGetValue(KeyStateViewmode, out vidString))
            {
                // If the key is missing, the current mode is kept; Enum.Parse throws if the stored
                // text is not a ViewMode name.
                _viewMode = (ViewMode)Enum.Parse(typeof(ViewMode), vidString);
            }
        }

        private void Retry()
        {
            // With no connection, listeners get FetchRetryFailed and no load starts.
            if (_reachabilityService.InternetConnectionStatus == NetworkStatus.NotReachable)
            {
                if (FetchRetryFailed != null)
                    FetchRetryFailed(this, EventArgs.Empty);
                return;
            }
           // The load starts without being awaited, so Retry returns before it finishes.
           LoadHomePageAsync().ConfigureAwait(false);
        }

        private void ResetSearch()
        {
            // Reads the field once and nulls it before cancelling, so the same source cannot be
            // cancelled again through the field.
            var cancellation = _searchCancellation;
            if (cancellation != null)
            {
                _searchCancellation = null;
                cancellation.Cancel();
            }
        }

        private void CancelSearch()
        {
            // Has no effect unless in search mode, so repeated cancels do nothing.
            if (_viewMode == ViewMode.Searching)
            {
                _viewMode = ViewMode.Normal;
                ResetSearch();
                InvokeOnMainThread(() =>
                {
                    Items.Clear();
                    RaiseAllPropertiesChanged();
                });
                // Runs after the mode is already Normal, so the SearchString setter does not start
                // a new search.
                SearchString = string.Empty;
                if (SearchEnded != null)
                    SearchEnded(this, EventArgs.Empty);
                LoadHomePageAsync().ConfigureAwait(false);
            }
        }

        private void StartSearch()
        {
            // Only a switch from Normal clears the list and raises SearchStarted; a second call
            // while searching does nothing.
            if (_viewMode == ViewMode.Normal)
            {
                _viewMode = ViewMode.Searching;
                InvokeOnMainThread(() =>
                {
                    Items.Clear();
                    RaiseAllPropertiesChanged();
                });
                ResetHomeLoading();

                if (SearchStarted != null)
                    SearchStarted(this, EventArgs.Empty);
            }
        }

        public ICommand ListItemClick
        {
            get
            {
                // CanExecute is false for items that are not of the Conference type, so Show is
                // not called for them through this command.
                return _listItemClick = _listItemClick ??
                                        new MvxCommand<ConferencesListItem>(i => i.Show(),
                                                                            i => i.Type == ConferencesListItemType.Conference);
            }
        }

        public enum ViewMode
        {
            Normal,
            Searching,
        }

        public ViewMode Mode
        {
            get { return _viewMode; }
        }

        public string SearchString
        {
            get { return _searchString; }
            set
            {
                // An equal value returns early, so setting the same text again neither notifies
                // nor re-searches.
                if (value == _searchString)
                    return;
                _searchString = value;
                RaisePropertyChanged(() => SearchString);
                // In Normal mode the text is only stored. In search mode each change runs
                // SearchConferences without force, so it needs at least three characters.
                if (Mode == ViewMode.Searching)
                {
                    SearchConferences(_searchString);
                }
            }
        }

        public bool SearchEnabled
        {
            get
            {
                // Fixed at false, whatever the mode.
                return false;
            }
        }

        public bool IsLoadingContent
        {
            get { return _isLoadingContent; }
            set
            {
                if (_isLoadingContent == value)
                    return;
                _isLoadingContent = value;
                RaisePropertyChanged(() => IsLoadingContent);
                // Also notifies RetryCommand, whose CanExecute reads this flag, so bindings
                // holding that command are told to refresh.
                RaisePropertyChanged(() => RetryCommand);
            }
        }

        public MvxColor MultiEventColor
        {
            // Read from the app settings on each get; it is not cached.
            get { return _appSettings.ApplicationBarColor; }
        }
    }
}
