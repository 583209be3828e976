/*
 * Gives a view pager one fragment per segment. For a position it maps the segment's view-model
 * type to a view type through the views container. It then creates the fragment with the view
 * factory, builds the segment's own view model and attaches it, timing each of the three steps.
 * The segment list is held by reference and can be refilled in place.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Views;
using Events.ViewModels;
using Events.Android.Views;

namespace Events.Android.Controls.Adapters
{
    internal class SegmentedPagerAdapter : FragmentStatePagerAdapter
    {
        /// <summary>
        /// The list passed to the constructor is kept, not copied, so the caller and
        /// ReplaceViewModel edit the same list.
        /// </summary>
        readonly List<SegmentItemViewModel> _segments;

        readonly IViewFactory _viewFactory;
        readonly IMvxViewsContainer _viewContainer;
        readonly bool _isGlobalPagingEnabled;
        readonly SegmentedViewPager _pager;

        public SegmentedPagerAdapter(List<SegmentItemViewModel> viewModels, IViewFactory viewFactory, IMvxViewsContainer viewContainer, FragmentManager fragmentManager, bool globalPagingEnabled, SegmentedViewPager pager)
            : base(fragmentManager)
        {
            _segments = viewModels;
            _viewFactory = viewFactory;
            _viewContainer = viewContainer;
            _isGlobalPagingEnabled = globalPagingEnabled;
            _pager = pager;
        }

        public SegmentItemViewModel[] Items
        {
            // Returns a new array, so later changes to the segments do not alter it.
            get { return _segments.ToArray(); }
        }

        public SegmentItemViewModel this[int index]
        {
            get { return _segments[index]; }
        }

        /// <summary>
        /// Each call creates a fresh fragment and a fresh view model for the segment at that
        /// position.
        /// </summary>
        public override Fragment GetItem(int position)
        {
            var segment = _segments[position];

            var viewModelType = segment.ViewModelType;
            var viewType = _viewContainer.GetViewType(viewModelType);

            BaseFragmentView view;
            using (MvxStopWatch.Create("SegmentedView$PagerAdapter: creating view")) {
                view = _viewFactory.CreateFragment(viewType);
            }

            BaseConferenceViewModel viewModel;
            using (MvxStopWatch.Create("SegmentedView$PagerAdapter: creating view_model")) {
                viewModel = segment.CreateItemViewModel();
            }
            
            using (MvxStopWatch.Create("SegmentedView$PagerAdapter: setting view_model to view")) {
                view.ViewModel = viewModel;
            }

            return view;
        }

        public void ReplaceViewModel(List<SegmentItemViewModel> viewModel)
        {
            // Clearing and refilling happen under the list's own lock, so the list is never seen
            // half-replaced by code that takes the same lock.
            lock (_segments) {
                _segments.Clear();
                _segments.AddRange(viewModel);
            }
        }

        public override int Count
        {
            // Follows the current list, so the count changes after ReplaceViewModel.
            get { return _segments.Count; }
        }
    }
}
