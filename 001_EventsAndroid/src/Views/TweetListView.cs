/*
 * Fragment for TweetListViewModel that registers itself with the ICustomPresenter as the container
 * for that view-model type when its view is created. Its container methods accept every request
 * and do nothing, so a caller that checks their result treats the request as handled. On resume it
 * reloads the view model when a stored preference asks for it. Between resume and pause it listens
 * for segment changes in the navigation header.
 */
using System.Linq;
using Android.Support.V4.Widget;
using Android.Graphics;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Events.Android.Controls;
using Events.Android.Views;
using Events.Android.Utils;
using Events.ViewModels;
using Cirrious.MvvmCross.Plugins.Color.Droid;
using Android.Content.Res;
using Android.Gestures;
using Android.Views.Animations;
using Events.Android.Controls.InfiniteViewFlipper;
using Android.Widget.Animator;
using Events.Components.CustomNavigation;
using Events.Components.Twitter.ViewModel;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.PlatformBridge;

namespace Events.Android.Views
{
	[global::Android.Runtime.Register ("events.android.views.TweetListView")]
	sealed class TweetListView
		: BaseFragmentView<TweetListViewModel>, IComponentContainer
	{
		#region implemented abstract members of BaseFragmentView

		protected override View CreateView ( IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState )
		{
			Mvx.Resolve<ICustomPresenter> ().Register ( typeof(TweetListViewModel), this );
            var view = bindingContext.BindingInflate (Resource.Layout.TweetListView, null);

            return view;
		}

		public override void OnResume ()
		{
			base.OnResume ();

			// The flag is cleared before reloading, so one request causes one reload. The state is
			// rebuilt from the view model's own saved bundle.
			if ((bool)Mvx.Resolve<IPreferences>().GetPreference("TweetListNeedUpdate", false)) {
				Mvx.Resolve<IPreferences>().PutPreference("TweetListNeedUpdate", false);
				ViewModel.ReloadState(ViewModel.SaveStateBundle());
			}

            View.FindViewById<NavigationHeader> (Resource.Id.TweetListView_NavigationHeader).SegmentedSelectionChanged += OnSegmentChanged;
        }

        /// <summary>
        /// Finds the SegmentItemViewModel at the selected position in the spinner's items and makes
        /// it the view model's selection. It then scrolls the tweet list back to the first row.
        /// </summary>
        void OnSegmentChanged(object sender, Controls.ColoredSpinner.SelectedItemChangedEventArgs e)
        {
            var segmentController = sender as IItemsContainer;

            var selectedItem = segmentController.ItemsSource.Cast<SegmentItemViewModel>().ToArray() [e.Position];
            ViewModel.SelectedItem = selectedItem;

            var twitterListView = this.View != null ? this.View.FindViewById<BindingPullToRefreshListView> (Resource.Id.TweetListView) : null;

            if (twitterListView != null) {
                twitterListView.SetSelectionFromTop (0, 0);
            }
        }

        public override void OnPause ()
        {
			base.OnPause ();

            View.FindViewById<NavigationHeader> (Resource.Id.TweetListView_NavigationHeader).SegmentedSelectionChanged -= OnSegmentChanged;
        }
		#endregion
        #region IComponentContainer implementation

        /// <summary>
        /// Returns true without presenting anything; Pop and ShowMenu below behave the same way.
        /// </summary>
        public bool Show ( MvxViewModelRequest request, bool pop = false )
        {
            // request ignored.
            return true;
        }

        public bool Pop ( MvxViewModelRequest request )
        {
            return true;
        }

		public bool ShowMenu(MvxViewModelRequest request)
		{
			//by default
			return true;
		}

		#endregion
	}
}
