/*
 * Segmented attendees screen with an all-attendees segment and a favorites segment. Both list view
 * models are built once in the constructor over one shared ContactListDataProvider, and
 * CreateSegmentItemViewModel pairs each segment component with its list by the component's type.
 */
using Events.DAL;
using Events.DAL.Accessors.Interface;
using Events.Components.Impl;
using Events.PlatformBridge;
using Events.Utils;
using Events.Services;
using Events.Conference;
using Cirrious.CrossCore.Core;
using Events.Logging;

namespace Events.ViewModels
{
    public class MintAttendeesViewModel : SegmentedViewModel
    {
        private readonly AttendeesListViewModel attendeesViewModel;
        private readonly FavoriteAttendeesListViewModel favoriteAttendeesViewModel;

        public MintAttendeesViewModel(IContactAccessor contactAccessor, IMeetingAccessor meetingAccessor, IPreferences preferences,
            NotificationCenter notificationCenter, IConference conference, IMvxMainThreadDispatcher dispatcher)
            : base(preferences)
        {
            // Shared by both lists, so they read contacts through one provider.
            var dataProvider = new ContactListDataProvider(contactAccessor);

            attendeesViewModel = new AttendeesListViewModel(dataProvider, meetingAccessor, notificationCenter, preferences, conference, dispatcher);
            favoriteAttendeesViewModel = new FavoriteAttendeesListViewModel(dataProvider, meetingAccessor, notificationCenter, preferences, conference, dispatcher);
        }

        public override void Init()
        {
            // Only these two component types may be added, because CreateSegmentItemViewModel
            // throws InvalidOperationException for any other, including null.
            Segments.Add(new AttendeesComponent());
            Segments.Add(new FavoriteAttendeesComponent());
            base.Init();
        }

        protected override SegmentItemViewModel CreateSegmentItemViewModel(Components.IUIComponent component)
        {
            if (component is AttendeesComponent)
            {
                // The same child view model is handed out on every call for this component type,
                // so its state carries over to each new segment item.
                return new SegmentItemViewModel(component, attendeesViewModel, this);
            }
            if (component is FavoriteAttendeesComponent)
            {
                return new SegmentItemViewModel(component, favoriteAttendeesViewModel, this);
            }

            throw new System.InvalidOperationException();
        }
    }
}
