/*
 * Mutable pair of integer vertical and horizontal scroll positions.
 */
using Android.Util;

namespace Events.Android.Utils
{
	public struct ScrollOrigin
	{
		public int Vertical;
		public int Horizontal;
	}
}
