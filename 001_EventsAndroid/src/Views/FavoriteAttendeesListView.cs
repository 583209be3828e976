/*
 * A contact list screen for favorite attendees, built on the shared contact list base, that turns
 * off its action bar.
 */
using Cirrious.MvvmCross.Binding.BindingContext;
using Events.ViewModels;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Android.Views;
using Android.OS;

namespace Events.Android.Views
{
    internal sealed class FavoriteAttendeesListView : BaseContactListView<FavoriteAttendeesListViewModel>
    {
        public FavoriteAttendeesListView()
        {
        }

        protected override bool HasActionBar => false;
    }
}
