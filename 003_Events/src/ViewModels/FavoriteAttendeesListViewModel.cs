/*
 * Attendee list that shows only contacts whose id is stored under the favorite-attendee key, with
 * a fixed localized title; everything else comes from AttendeesListViewModel.
 */
using Events.DAL;
using Events.DAL.Accessors.Interface;
using Events.Domain.Entities;
using Events.PlatformBridge;
using Cirrious.CrossCore.Core;
using Events.Conference;
using System;
using Events.Utils;

namespace Events.ViewModels
{
    public class FavoriteAttendeesListViewModel : AttendeesListViewModel
    {
        public FavoriteAttendeesListViewModel(IContactListDataProvider dataProvider, IMeetingAccessor meetingAccessor, NotificationCenter notificationCenter, IPreferences preferences, IConference conference, IMvxMainThreadDispatcher dispatcher)
            : base(dataProvider, meetingAccessor, notificationCenter, preferences, conference, dispatcher)
        {
        }

        public override string Title
        {
            get { return Strings.Segment_attendees_favorites; }
        }

        protected override Func<ContactShortEntity, bool> GetContactsFilterPredicate()
        {
            // The lambda reads IdStorage each time it is invoked, so a contact marked as a
            // favorite is included the next time the filter runs.
            return c => IdStorage.ContainsIdForKey(c.Id, IdStorageKeys.FavoriteAttendeeKey);
        }
    }
}
