// Stand-in for ViewPagerIndicator's CirclePageIndicator: a page indicator that draws nothing, so it only checks its pager.
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace DK.Ostebaronen.Droid.ViewPagerIndicator
{
	public class CirclePageIndicator : View
	{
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
			if (view.Adapter == null)
				throw new Java.Lang.IllegalStateException("ViewPager does not have adapter instance.");
		}
	}
}
