/*
 * Event data for a scroll change. It holds the new and previous scroll positions as two
 * ScrollOrigin values built from the constructor's left/top pairs, and Empty has both at zero.
 */
using System;

namespace Events.Android.Controls
{
	public sealed class ScrollChangedEventArgs
		: EventArgs
	{
		public ScrollChangedEventArgs( Int32 left, Int32 top, Int32 oldLeft, Int32 oldTop )
		{
			CurrentOrigin = new Utils.ScrollOrigin { Horizontal = left, Vertical = top };
			PreviousOrigin = new Utils.ScrollOrigin { Horizontal = oldLeft, Vertical = oldTop };
		}

		public static readonly ScrollChangedEventArgs Empty = new ScrollChangedEventArgs(0, 0, 0, 0);

		public Utils.ScrollOrigin CurrentOrigin { get; private set; }
		public Utils.ScrollOrigin PreviousOrigin { get; private set; }
	}
}
