// Stand-in for ViewPagerIndicator's CirclePageIndicator: follows its pager's current page, draws nothing.
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace DK.Ostebaronen.Droid.ViewPagerIndicator
{
	public class CirclePageIndicator : View, ViewPager.IOnPageChangeListener
	{
		private ViewPager _viewPager;
		private int _currentPage;

		public CirclePageIndicator(Context context) : base(context)
		{
		}

		public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		/// <summary>With Snap the indicator jumps to a page once it is selected, instead of following the scroll.</summary>
		public bool Snap { get; set; }

		public void SetViewPager(ViewPager view)
		{
			if (_viewPager == view)
				return;
			if (view.Adapter == null)
				throw new Java.Lang.IllegalStateException("ViewPager does not have adapter instance.");
			_viewPager = view;
			_viewPager.AddOnPageChangeListener(this);
			_currentPage = _viewPager.CurrentItem;
			Invalidate();
		}

		public void OnPageSelected(int position)
		{
			_currentPage = position;
			Invalidate();
		}
	}
}
