/*
 * Attendee list screen without an action bar that calls CancelSearch on its view model, if one is
 * set, before the base pause logic.
 */
using Android.Runtime;
using Events.ViewModels;

namespace Events.Android.Views
{
    [Register("events.android.views.AttendeesListView")]
    sealed class AttendeesListView : BaseContactListView<AttendeesListViewModel>
    {
        public AttendeesListView() { }
 
        protected override bool HasActionBar { get { return false; } }

        public override void OnPause()
        {
            ViewModel?.CancelSearch();
            base.OnPause();
        }
    }
}
