/*
 * Holds a list of contact items built from a data provider and filtered by a predicate that each
 * subclass supplies. Each item's favorite flag is read from the conference IdStorage when the item
 * is built, and later toggles are written back there. RefreshStatuses joins the items with
 * meetings to update their networking status. A favorites-changed notification is routed to a
 * virtual hook that subclasses can override.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Events.Conference;
using Events.DAL;
using Events.Domain.Entities;
using Events.Logging;
using Events.PlatformBridge;
using Events.Utils;

namespace Events.ViewModels
{
	public abstract class BaseContactListViewModel : ClickableListViewModel<ContactsListItem>, IPreferencesProvider
	{
		private readonly IContactListDataProvider _dataProvider;
		private readonly IMeetingAccessor _meetingAccessor;
		private readonly IPreferences _preferences;
		private readonly ILogger _logger;
		private readonly IConference _conference;

		private IEnumerable<ContactsListItem> _items;

		public BaseContactListViewModel(IContactListDataProvider dataProvider, IMeetingAccessor meethingAccessor, NotificationCenter notificationCenter, IPreferences preferences, IConference conference)
		{
			_dataProvider = dataProvider;
			_logger = LoggerFactory.Create (this);
			_preferences = preferences;
			_meetingAccessor = meethingAccessor;
			_conference = conference;
			// The fetch runs inside the base constructor, so the virtual FetchItems and the
			// abstract predicate run before any derived constructor body. A predicate must not
			// depend on fields that a subclass sets in its own constructor.
			notificationCenter.AddObserverForNotification(StandartNotificationsList.FavoriteAttendeesHasChanged, FavoritesChanged);
			Items = FetchItems();
		}

		public IdStorage IdStorage { get { return _conference.IdStorage; } }
		public IPreferences Preferences { get { return _preferences; } }

		public IEnumerable<ContactsListItem> Items
		{
			get { return _items; }
			protected set
			{
				// Equality here compares references, so assigning the same instance raises no
				// notifications. Any new list also notifies IsEmpty.
				if (_items == value) return;
				_items = value;
				RaisePropertyChanged(() => Items);
				RaisePropertyChanged(() => IsEmpty);
			}
		}

		public virtual bool IsEmpty
		{
			get { return _items == null || _items.Count() == 0; }
		}

		protected abstract Func<ContactShortEntity, bool> GetContactsFilterPredicate();

		public void RefreshStatuses()
		{
			// This is an inner join on Id == InvitedId, so contacts without a meeting are left
			// unchanged. A contact matched by several meetings is updated once per meeting, and
			// the last one wins.
			foreach (var o in from i in Items join m in _meetingAccessor.All() on i.Id equals m.InvitedId select new {Contact = i, Meeting = m})
			{
				o.Contact.UpdateMeeting(o.Meeting);
			}
		}

		protected virtual void FavoritesChanged()
		{
		}

		protected virtual IEnumerable<ContactsListItem> FetchItems()
		{
			// ToArray builds the items once. Without it, each enumeration of Items would create
			// new items with new event subscriptions and would lose favorite state.
			return _dataProvider.Items.Where(GetContactsFilterPredicate()).Select(CreateFromModelAndSubscribeFavoriteEvents).ToArray();
		}

		protected virtual ContactsListItem CreateFromModelAndSubscribeFavoriteEvents(ContactShortEntity contact)
		{
			var isFavorite = IdStorage.ContainsIdForKey(contact.Id, IdStorageKeys.FavoriteAttendeeKey);
			var contactListItem = new ContactsListItem(contact, isFavorite);
			contactListItem.FavoriteChanged += OnItemFavoriteChanged;
			return contactListItem;
		}

		/// <summary>
		/// A toggle on any item is saved by adding or removing its Id under FavoriteAttendeeKey.
		/// </summary>
		void OnItemFavoriteChanged(object sender, ContactsListItem.FavoriteChangedEventArgs e)
		{
			var contactItem = sender as ContactsListItem;
			_logger.Info("Set speaker {0} favorite [{1}]", contactItem.Id, e.IsFavorite);
			if (e.IsFavorite)
			{
				IdStorage.AddIdForKey(contactItem.Id, IdStorageKeys.FavoriteAttendeeKey);
			}
			else
			{
				IdStorage.RemoveIdForKey(contactItem.Id, IdStorageKeys.FavoriteAttendeeKey);
			}
		}

		/// <summary>
		/// Adapts the notification callback signature to the parameterless virtual hook.
		/// </summary>
		void FavoritesChanged (object sender, NotificationEventArgs e)
		{
			FavoritesChanged ();
		}
	}
}
