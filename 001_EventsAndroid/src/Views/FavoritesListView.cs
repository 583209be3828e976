/*
 * Fragment showing the favourites list that keeps its scroll position across pause and resume
 * through the shared IPreferences store. On pause it saves the first visible row and its pixel
 * offset and unsubscribes the view model from events; on resume it either restores that position
 * or, when SetShouldScrollToCurrentTime was called since, jumps once to the row chosen for the
 * current time, then resubscribes.
 */
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Events.Android.Controls;
using Events.Android.Controls.Adapters;
using Events.Android.Services;
using Events.PlatformBridge;
using Events.Utils;
using Events.ViewModels;

namespace Events.Android.Views
{
    [global::Android.Runtime.Register ("events.android.views.FavoritesListView")]
    internal sealed class FavoritesListView : BaseFragmentView<FavoritesListViewModel>
    {
        /// <summary>
        /// Keys are prefixed with the class name so they stay apart from other entries in the
        /// shared preference store.
        /// </summary>
        private const string KeyListPosition = "Events.Android.Views.FavoritesListView#listPosition";

        private const string KeyListTop = "Events.Android.Views.FavoritesListView#listTop";

        private const string KeyShouldScrollToCurrentTimeItem = "Events.Android.Views.FavoritesListView#shouldScrollToCurrentTimeItem";


        public FavoritesListView()
        {}

        protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
        {
            var view = bindingContext.BindingInflate(Resource.Layout.FavoritesList, null, false);

            var listView = view.FindViewById<MvxListView>(Resource.Id.Favorites);
            // The grouped adapter is given the view model directly alongside the binding context.
            listView.Adapter = new FavoriteGroupedListAdapter(view.Context, bindingContext, ViewModel);
            return view;
        }

        /// <summary>
        /// Saving current scroll position when view pasued
        /// <see cref="OnResume"/>
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            var listView = View.FindViewById<MvxListView>(Resource.Id.Favorites);
            // Example: if row 5 is first and scrolled 30 px off the top, its Top is -30, so 5 and
            // -30 are stored and later passed to SetSelectionFromTop to land at the same spot.
            // With no visible child the offset saved is 0.
            var scrollToPosition = listView.FirstVisiblePosition;
            var firstElem = listView.GetChildAt(0);
            var scrollAdjustement = firstElem != null ? firstElem.Top : 0;

            var prefrences = Mvx.Resolve<IPreferences>();
            prefrences.PutPreference(KeyListPosition, scrollToPosition);
            prefrences.PutPreference(KeyListTop, scrollAdjustement);

            ViewModel.UnsubscribeFromEvents();
        }

        /// <summary>
        /// Walks Reports in order to the first item that has not started or is running now, then
        /// returns the index after it unless it is the last; none found gives Count, a null list
        /// gives 0. Example: past, running, future gives 2. An item starting exactly now matches
        /// neither test.
        /// </summary>
        private int CalculateEventForCurrentTime()
        {
            var listOfFavorites = ViewModel.Reports;

            if (listOfFavorites != null)
            {
                var now = EVDateTime.UtcNow;
                for (int i = 0; i < listOfFavorites.Count; i++)
                {
                    var currentElement = listOfFavorites[i];

                    if (currentElement.StartTime > now || (currentElement.StartTime < now && currentElement.EndTime > now))
                    {
                        if (i < listOfFavorites.Count - 1)
                        {
                            i++;
                        }

                        return i;
                    }
                }
                return listOfFavorites.Count;
            }
            return 0;
        }

        /// <summary>
        /// Restoring scrolling position when view
        /// becomes active
        /// <see cref="OnPause"/>
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            var preferences = Mvx.Resolve<IPreferences>();
            bool scrollToCurrentTime = (bool)preferences.GetPreference(KeyShouldScrollToCurrentTimeItem);

            int scrollToPosition;
            int scrollAdjustement;
            if (scrollToCurrentTime)
            {
                // Cleared straight away so the jump to the current time happens on one resume
                // only.
                preferences.PutPreference(KeyShouldScrollToCurrentTimeItem, false);
                scrollToPosition = CalculateEventForCurrentTime();
                scrollAdjustement = 0;
            }
            else
            {
                scrollToPosition = (int)preferences.GetPreference(KeyListPosition);
                scrollAdjustement = (int)preferences.GetPreference(KeyListTop);
            }

            var listView = View.FindViewById<MvxListView>(Resource.Id.Favorites);
            listView.SetSelectionFromTop(scrollToPosition, scrollAdjustement);
            
            ViewModel.SubscribeToEvents();
        }

        /// <summary>
        /// Sets the flag read by the next OnResume of any instance, since it lives in shared
        /// preferences.
        /// </summary>
        public static void SetShouldScrollToCurrentTime()
        {
            var preferences = Mvx.Resolve<IPreferences>();
            preferences.PutPreference(KeyShouldScrollToCurrentTimeItem, true);
        }
    }
}
