/*
 * Fragment that pages through the view model's gallery items in a ViewPager, with one
 * GalleryItemView fragment per item, a zoom-out page transition and a circle indicator shown only
 * when there is more than one page.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Events.Android.Controls;
using Events.Android.Controls.Anumations;
using Events.ViewModels;
using DK.Ostebaronen.Droid.ViewPagerIndicator;

namespace Events.Android.Views
{
    [global::Android.Runtime.Register ("events.android.views.GalleryView")]
    internal class GalleryView : BaseFragmentView<GalleryViewModel>
    {
        /// <summary>
        /// Creates page fragments on demand and releases destroyed ones; every page is built with
        /// the owning fragment's binding context.
        /// </summary>
        private class PagerAdapter : FragmentStatePagerAdapter
        {
            private readonly IList<GalleryItem> _items;

            private readonly IMvxBindingContextOwner _bindingContextOwner;

            private int _destroyedCount;

            public PagerAdapter(FragmentManager fm, IList<GalleryItem> items, IMvxBindingContextOwner bindingContextOwner)
                : base(fm)
            {
                _items = items;
                _bindingContextOwner = bindingContextOwner;
            }

            public override Fragment GetItem(int position)
            {
                return GalleryItemView.NewInstance(_items[position], _bindingContextOwner.BindingContext);
            }

            public override void DestroyItem(View container, int position, Java.Lang.Object @object)
            {
                base.DestroyItem(container, position, @object);
            }

            /// <summary>
            /// After the base removes the page, the fragment's Java peer is disposed and every 11th
            /// destruction forces a full garbage collection, after which the counter restarts.
            /// </summary>
            public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
            {
                base.DestroyItem(container, position, @object);
                @object.Dispose();
                _destroyedCount++;
                if (_destroyedCount > 10)
                {
                    System.GC.Collect();
                    _destroyedCount = 0;
                }
               
            }

            public override int Count
            {
                get { return _items.Count(); }
            }
        }

        public GalleryView()
        {}

        protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
        {
            var view = bindingContext.BindingInflate(Resource.Layout.Gallery, null, false);

            var viewPager = view.FindViewById<global::Android.Support.V4.View.ViewPager>(Resource.Id.viewPager);
            // ChildFragmentManager is used because the pages are fragments nested inside this
            // fragment.
            viewPager.Adapter = new PagerAdapter(ChildFragmentManager, ViewModel.Items, this);
            // The first argument true draws pages in reverse order while the transformer scales
            // them.
            viewPager.SetPageTransformer(true, new ZoomOutPageTransformer());

            var pageIndiacator = view.FindViewById<CirclePageIndicator>(Resource.Id.viewPagerIndicator);
            pageIndiacator.SetViewPager(viewPager);
            // Snap makes the indicator move only when a page settles rather than following the
            // drag.
            pageIndiacator.Snap = true;

            pageIndiacator.Visibility = ViewModel.MoreThanOnePage ? ViewStates.Visible : ViewStates.Gone;

            return view;
        }

        /// <summary>
        /// Before fading out, the pager container is detached from the root view, when the view
        /// exists, so only the remaining views take part in the fade.
        /// </summary>
        public override void PrepareToFadeOut()
        {
            base.PrepareToFadeOut();

            if (View != null)
            {
                var viewSeparatorLine = View.FindViewById<ViewGroup>(Resource.Id.viewPagerContainer);
                (View as ViewGroup).RemoveView(viewSeparatorLine);
            }
        }
    }
}
