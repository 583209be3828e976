/*
 * Base fragment for screens split into segments. A navigation header and a paged view show the
 * same list of SegmentItemViewModel entries and are kept in step through the view model. Choosing
 * in the header sets the view model's SelectedItem, the view model's SelectedItemChanged event
 * scrolls the pager, and a page change writes back to the header and the view model. The selected
 * page index is saved to the view model's preferences on detach and restored the next time the
 * view is created, under a key built from the concrete view and view model type names.
 */
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Events.ViewModels;
using Android.Widget;
using Cirrious.CrossCore.Converters;
using Cirrious.MvvmCross.Binding.BindingContext;
using System.Collections.Generic;
using Android.Support.V4.View;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using Events.Android.Controls.Adapters;
using Events.Android.Controls;
using Events.PlatformBridge;
using Events.Logging;

namespace Events.Android.Views
{
	using System.Collections.Generic;
	using System.Linq;

	abstract class SegmentedView<T> : BaseFragmentView<T>
		where T : SegmentedViewModel
	{
		#region Constants and Fields

		const string KeySelectedItem = "selected_item";

		readonly IViewFactory _fragmentFactory = Mvx.Resolve<IViewFactory>();

		readonly IPreferences _preferences = Mvx.Resolve<IPreferences>();

		protected readonly ILogger _logger = LoggerFactory.Create<SegmentedView<T>>();

		IMvxViewModelLoader _loaderService;

		IMvxViewsContainer _finder;

        NavigationHeader _navigationHeader;
        
		SegmentedPagerAdapter _pagerAdapter;

		SegmentedViewPager _pager;
	    
        /// <summary>
        /// -1 means no page has been selected yet; if saved, it is a value RestoreSelectedPage
        /// rejects.
        /// </summary>
        private int _currentPage = -1;

		#endregion

		#region Properties

		string CurrentPageKeyPrefix
		{
			get
			{
				// For view type NewsView over NewsViewModel this gives "NewsView$NewsViewModel#",
				// so each screen type keeps its own saved page.
				return string.Format("{0}${1}#", this.GetType().Name, typeof(T).Name);
			}
		}

		#endregion

		#region Override methods

		public override void OnDetach()
		{
			base.OnDetach();

			// Saving here stores whichever page was current when the fragment left its activity.
			this.SaveCurrentPage();
		}

	    private void OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs args)
	    {
	        // Animates the pager to the page whose index is the event's Id.
	        _pager.SetCurrentItem(args.Id, true);
	    }

		#endregion

		#region Protected and private methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Subscribed whenever a view model exists; OnDestroy tests the same condition so
            // subscribe and unsubscribe stay paired.
            if (ViewModel != null)
            {
                ViewModel.SelectedItemChanged += OnSelectedItemChanged;
            }
        }

		public override void OnDestroy()
		{
			base.OnDestroy();

			if (ViewModel != null)
			{
				ViewModel.SelectedItemChanged -= OnSelectedItemChanged;
			}
		}

		protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
		{
		    // Both services are resolved once per fragment instance and kept; if a resolve fails,
		    // view creation stops with InvalidOperationException.
		    if (_loaderService == null && !Mvx.TryResolve(out _loaderService)) throw new System.InvalidOperationException("Failed to resolve `_loaderService' (IMvxViewModelLoader)");
			if (_finder == null && !Mvx.TryResolve(out _finder)) throw new System.InvalidOperationException("Failed to resolve `_finder' (IMvxViewsContainer)");
            
            var view = bindingContext.BindingInflate(Resource.Layout.SegmentedView, null, false);

            _navigationHeader = view.FindViewById<NavigationHeader>(Resource.Id.navigationHeader);
            _navigationHeader.SegmentedSelectionChanged += OnSegmentedItemChanged;
            // The adapter gets a copy of the segment list, so later changes to
            // ViewModel.SegmentItems do not reach it; without a view model it gets an empty list
            // and paging defaults to enabled.
            var items = ViewModel != null 
                ? new List<SegmentItemViewModel>(ViewModel.SegmentItems) 
                : new List<SegmentItemViewModel>();
            
            _pager = view.FindViewById<SegmentedViewPager>(Resource.Id.segmented_pager);
			
            var isPaggingEnabled = ViewModel != null ? ViewModel.IsPaggingEnabled : true;
			
            _pagerAdapter = new SegmentedPagerAdapter(
				items, _fragmentFactory, _finder, this.ChildFragmentManager,
				isPaggingEnabled, _pager);
			// PageSelected is hooked up before the adapter is set and before the saved page is
			// restored.
			_pager.PageSelected += OnPageSelected;
			_pager.Adapter = _pagerAdapter;
			this.RestoreSelectedPage();

			return view;
		}

		private void RestoreSelectedPage()
		{	
			var prefs = ViewModel.Preferences;
			int position = (int)prefs.GetPreference(this.CurrentPageKeyPrefix + KeySelectedItem);

			// Guards against a saved index from an older, longer segment list and against a
			// negative saved value.
			if (position >= 0 && position < _pagerAdapter.Count)
			{
				// Calls the handler as if the pager had reported the saved page, so the header and
				// view model take that selection.
				OnPageSelected(this, new ViewPager.PageSelectedEventArgs(position));
			}
		}

		private void SaveCurrentPage()
		{
			var prefs = ViewModel.Preferences;
			prefs.PutPreference(CurrentPageKeyPrefix + KeySelectedItem, _currentPage);
		}

		void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
		{
			// An unchanged position skips the header and view model updates, so an echoed event
			// does not call SetSelected again.
			if (_currentPage != e.Position)
			{	    
				_currentPage = e.Position;
				
                var selectedItem = _pagerAdapter[_currentPage];
				_navigationHeader.SegmentedSelectedItem = selectedItem;
				
                ViewModel.SetSelected(selectedItem, true);
			}

		    // Paging is re-enabled or disabled from the selected item on every page event, even
		    // when the position did not change.
		    _pager.PaggingEnabled = ViewModel.SelectedItem.IsPaggingEnabled;
		}

        private void OnSegmentedItemChanged(object sender, ColoredSpinner.SelectedItemChangedEventArgs e)
		{
            var viewModel = ViewModel;
            // Maps the header's position straight to an index into SegmentItems.
            viewModel.SelectedItem = ViewModel.SegmentItems[e.Position];
		}

		#endregion
	}
}
