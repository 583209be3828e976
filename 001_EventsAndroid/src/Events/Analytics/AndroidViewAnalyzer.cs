/*
 * Reports when a fragment view becomes active or inactive to the analytics service, under the
 * event name mapped from the view's type name.
 */
using Cirrious.CrossCore;

namespace Events.Analytics
{
	internal class AndroidViewAnalyzer
	{
		private readonly string eventName;

		public AndroidViewAnalyzer(Android.Views.BaseFragmentView view)
		{
			// The name is looked up once; it is null for unmapped views, which are then never
			// tracked.
			this.eventName = ViewEventNamesMap.GetEventName(view.GetType().Name);
		}

		public void TrackViewControllerBecomeActive()
		{
			if (eventName != null)
			{
				Mvx.Resolve<IAnalyticsService>().TrackScreenBecomeActive(this.eventName);
			}
		}

		public void TrackViewControllerBecomeInactive()
		{
			if (eventName != null)
			{
				Mvx.Resolve<IAnalyticsService>().TrackScreenBecomeInactive(this.eventName);
			}
		}
	}
}
