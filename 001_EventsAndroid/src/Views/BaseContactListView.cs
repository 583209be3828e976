/*
 * Shared base for fragments that show a contact list bound to a view model that raises item clicks
 * and exposes a preferences store. CreateView inflates the layout, injects the marked fields,
 * attaches an indexed adapter, and either wires up the search box or hides it. The fragment
 * listens for item clicks only between OnResume and OnPause. The list's scroll position is written
 * to the view model's preferences on pause and on each click, and read back on resume. Preference
 * keys include the concrete type name, so each subclass keeps its own position.
 */
using System;
using System.Runtime.InteropServices;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Com.Lilarcor.Cheeseknife;
using Events.Android.Controls;
using Events.Android.Controls.Adapters;
using Events.Android.Utils;
using Events.ViewModels;
using Events.ViewModels.Common;
using Android.Widget;
using Android.Content;

namespace Events.Android.Views
{
	/// <summary>
	/// Abstract generic base. Subclasses choose the view model type and can override HasActionBar
	/// and HasSearch to drop the header or the search box.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
    internal abstract class BaseContactListView<TViewModel> : BaseFragmentView<TViewModel> 
        where TViewModel: BaseConferenceViewModel, IItemClickEventSource<ContactsListItem>, IPreferencesProvider
	{
	    [InjectView(Resource.Id.search_view)]
        protected global::Android.Support.V7.Widget.SearchView _searchView;
        
        [InjectView(Resource.Id.search_nav_up)]
        protected NavigationHeader _navigationHeader;

        [InjectView(global::Android.Resource.Id.List)]
        protected MvxListView _listView;

	    private bool _disposed;

	    protected BaseContactListView()
	    {
	    }

        /// <summary>
        /// Prefixed with the runtime type's full name, so two subclasses never overwrite each
        /// other's saved row index or offset.
        /// </summary>
        private string KeyScrollPositionIndex
        {
            get { return string.Format("{0}#scrollIndex", GetType().FullName); }
        }

        private string KeyScrollPositionTop
        {
            get { return string.Format("{0}#scrollTop", GetType().FullName); }
        }

        /// <summary>
        /// Subclasses return false to have CreateView remove the navigation header from the layout.
        /// </summary>
        protected virtual bool HasActionBar
        {
            get
            {   
                return true;
            }
        }

        /// <summary>
        /// When this is false, or when the view model does not implement ISearchableListModel, the
        /// search box is hidden.
        /// </summary>
        protected virtual bool HasSearch
        {
            get
            {
                return true;
            }
        }

        protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
        {
            var view = bindingContext.BindingInflate(Resource.Layout.View_Contacts_List, null, false);
            // Fills the InjectView fields from the inflated view. It must run before _listView,
            // _navigationHeader or _searchView are used below.
            Cheeseknife.Inject(this, view);

            _listView.Adapter = new ContactsIndexedAdapter(view.Context, (IMvxAndroidBindingContext)BindingContext);

		    // The header is detached from its parent rather than hidden, so it takes no space in
		    // the layout.
		    if (!HasActionBar)
		    {
		        ((ViewGroup)_navigationHeader.Parent).RemoveView(_navigationHeader);
		    }

            var searchViewModel = ViewModel as ISearchableListModel<ContactsListItem>;
            if (!HasSearch || searchViewModel == null)
            {
                _searchView.Visibility = ViewStates.Gone;
            }
            else
            {
                // Every text change, down to each keystroke, is pushed to the view model's
                // SearchTerm and marked as handled.
                _searchView.QueryTextChange += (s, a) =>
                {
                    searchViewModel.SearchTerm = a.NewText;
                    a.Handled = true;
                };
                // Tapping the collapsed search icon expands it into an editable field.
                _searchView.Click += (s, a) => _searchView.Iconified = false;
                _searchView.QueryHint = Strings.Search;
            }


            return view;
		}

        public override void OnDestroyView()
        {
            // Clears the injected view references before the base fragment tears its view down.
            Cheeseknife.Reset(this);
            base.OnDestroyView();
        }

        public override void OnPause()
        {
            // Unsubscribed here and subscribed again in OnResume, so clicks are handled only while
            // the fragment is in the foreground and the handler is never attached twice.
            ViewModel.ItemClicked -= OnViewModelItemClicked;
            SaveListScrollPosition();

            base.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();
            RestoreListScrollPosition();
            ViewModel.ItemClicked += OnViewModelItemClicked;
        }

        /// <summary>
        /// On a click, the soft keyboard is hidden if the fragment still has a view, and the scroll
        /// position is saved. Returning to the list then restores the row that was visible when the
        /// item was clicked.
        /// </summary>
        private void OnViewModelItemClicked(object sender, EventArgs args)
        {
            var view = View;
            if (view != null)
            {
                KeyboardUtils.HideKeyboard(view);
            }
            SaveListScrollPosition();
        }

        private void SaveListScrollPosition()
        {
            var listView = View?.FindViewById<MvxListView>(global::Android.Resource.Id.List);
            if (listView != null)
            {
                // Saves a row index plus the pixel offset of the first child's top. For example,
                // row 12 scrolled 30 px past the top gives index 12 and top -30. With no children
                // the offset falls back to 0.
                var index = listView.FirstVisiblePosition;
                var v = listView.GetChildAt(0);
                var top = (v == null) ? 0 : v.Top;
                ViewModel.Preferences.PutPreference(KeyScrollPositionIndex, index);
                ViewModel.Preferences.PutPreference(KeyScrollPositionTop, top);
            }
        }

        private void RestoreListScrollPosition()
        {
            var listView = View?.FindViewById<MvxListView>(global::Android.Resource.Id.List);
            if (listView != null)
            {
                // Reads back the pair written by SaveListScrollPosition. SetSelectionFromTop(12,
                // -30) puts row 12 thirty pixels above the list's top edge, reproducing the saved
                // scroll.
                var index = (int) ViewModel.Preferences[KeyScrollPositionIndex];
                var top = (int)ViewModel.Preferences[KeyScrollPositionTop];
                listView.SetSelectionFromTop(index, top);
            }
        }

        protected override void Dispose(bool disposing)
	    {
	        // The _disposed flag makes repeated Dispose calls release the views only once, while
	        // base.Dispose still runs on every call.
	        if (!_disposed)
	        {
	            if (disposing)
	            {
	                // The injected view wrappers are released and the fields cleared only on
	                // explicit disposal.
	                if (_searchView != null)
	                {
	                    _searchView.Dispose();
	                    _searchView = null;
	                }

	                if (_navigationHeader != null)
	                {
	                    _navigationHeader.Dispose();
	                    _navigationHeader = null;
	                }

	                if (_listView != null)
	                {
	                    _listView.Dispose();
	                    _listView = null;
	                }
	            }
	            _disposed = true;
	        }

	        base.Dispose(disposing);
	    }
	}
}
