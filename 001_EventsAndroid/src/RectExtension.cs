/*
 * Turns a scheduled event's grid position into a pixel rectangle for the timetable view, and
 * copies rectangles between the domain NodeRect and Android's Rect. FromModel scales X and Width
 * by a column width per location, and Y and Minutes by pixels per minute. The two extension
 * methods copy the four edges across, one field at a time.
 */
using Events.Android.Views;
using Events.Domain;
using Events.IOC;
using Android.Graphics;

namespace Events.Android
{
	/// <summary>
	/// This class providing a cast from <see cref="IScheduledEvent"/> to 
	/// <see cref="NodeRect"/>.
	/// </summary>
	[Implementation(Scope = Scope.Container)]
	public class RectExtension : IRectExtension
	{
		public NodeRect FromModel(IScheduledEvent measurable)
		{
			var left = measurable.X * NewTimeTableView.LocationWidth;
			// Top and bottom are truncated to int after scaling, and right and bottom are offsets
			// from left and top: Y 30 and Minutes 45 at 2 pixels per minute give top 60 and bottom
			// 60 + 90 = 150.
			var top = (int)(measurable.Y * NewTimeTableView.PixelsPerMinute);
			var right = (measurable.Width * NewTimeTableView.LocationWidth) + left;
			var bottom = ((int)(measurable.Minutes * NewTimeTableView.PixelsPerMinute)) + top;

			return new NodeRect(left, top, right, bottom);
		}
	}

    public static class RectExtensions
    {
        public static Rect ToRect(this NodeRect nodeRect)
        {
            return new Rect()
            {
                Bottom = nodeRect.Bottom,
                Left = nodeRect.Left,
                Right = nodeRect.Right,
                Top = nodeRect.Top
            };
        }

        public static NodeRect ToNodeRect(this Rect rect)
        {
            return new NodeRect()
            {
                Bottom = rect.Bottom,
                Left = rect.Left,
                Right = rect.Right,
                Top = rect.Top
            };
        }
    }
}
