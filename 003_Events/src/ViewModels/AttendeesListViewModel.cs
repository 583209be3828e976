/*
 * Lists every contact as an attendee and filters the list by a free-text search term. Setting
 * SearchTerm trims it, raises change notifications and asks a CollectionSearchController to
 * rebuild Items from FetchItems, keeping items whose search text contains each token it is given.
 * Favourite changes start the same rebuild with an extra flag.
 */
namespace Events.ViewModels
{
    using Cirrious.CrossCore.Core;
    using Events;
    using Events.Conference;
    using Events.DAL;
    using Events.Domain.Entities;
    using Events.PlatformBridge;
    using Events.Services;
    using Events.Services.Filter;
    using Events.Utils;
    using System;
    using System.Linq;

    public class AttendeesListViewModel : BaseContactListViewModel, ISearchableListModel<ContactsListItem>
    {
        private readonly CollectionSearchController<ContactsListItem> _searchController;
        private string _searchTerm;

        public AttendeesListViewModel(IContactListDataProvider dataProvider,
            IMeetingAccessor meetingAccessor,
            NotificationCenter notificationCenter,
            IPreferences preferences,
            IConference conference,
            IMvxMainThreadDispatcher dispatcher)
            : base(dataProvider, meetingAccessor, notificationCenter, preferences, conference)
        {
            // FetchItems is wrapped in a lambda, so it runs when the controller calls it, not
            // here.
            _searchController = new CollectionSearchController<ContactsListItem>(() => FetchItems().ToArray(), dispatcher, ContactContainsString);
        }

        public override string Title { get { return Strings.Segment_attendees; } }

        protected override Func<ContactShortEntity, bool> GetContactsFilterPredicate()
        {
            // Accepts every contact, so the attendee list is every contact the base class fetches.
            return c => true;
        }

        /// <summary>
        /// The list counts as empty only with no search term, so a search that finds nothing does
        /// not report IsEmpty.
        /// </summary>
        public override bool IsEmpty { get { return string.IsNullOrEmpty(SearchTerm) && base.IsEmpty; } }

        public string SearchTerm
        {
            get
            {
                return _searchTerm;
            }
            set
            {
                // Trimming first means "  bob " and "bob" are the same term and start no second
                // search; null stays null.
                value = value != null ? value.Trim() : null;
                if (value != _searchTerm)
                {
                    _searchTerm = value;
                    RaisePropertyChanged(() => SearchTerm);
                    // IsEmpty depends on SearchTerm, so its change is announced as well.
                    RaisePropertyChanged(() => IsEmpty);

                    _searchController
                        .StartUpdate(_searchTerm, res => Items = res);
                }
            }
        }

        public void CancelSearch()
        {
            _searchController.CancelAllUpdates();
        }

        protected override void FavoritesChanged()
        {
            UpdateItems();
        }

        private static bool ContactContainsString(ContactsListItem item, string[] searchTokens)
        {
            var itemString = item.SearchTerm;
            foreach (var token in searchTokens)
            {
                // string.Contains is ordinal and case-sensitive, so each token must appear in
                // item.SearchTerm exactly as written; with no tokens every item matches.
                if (!itemString.Contains(token))
                {
                    return false;
                }
            }
            return true;
        }

        private void UpdateItems()
        {
            // Reruns the search with the current term; the extra true argument is the only
            // difference from the SearchTerm path.
            _searchController.StartUpdate(_searchTerm, true, res => Items = res);
        }
    }
}
