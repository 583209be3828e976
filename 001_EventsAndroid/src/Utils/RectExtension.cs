/*
 * Converts an event's grid position into a pixel rect. X and Width are in columns, Y and Minutes
 * are in minutes, and the vertical values are truncated to int. With LocationWidth 200 and 2
 * pixels per minute, X 2, Width 1, Y 90 and Minutes 30 give left 400, top 180, right 600 and
 * bottom 240.
 */
using Events.Android.Controls;
using Android.Graphics;
using Events.Domain;
using Events.Android.Views;

namespace Events.Android.Utils
{
    public static class RectExtension
    {
        public static NodeRect FromModel(IScheduledEvent measurable)
        {
            var left = measurable.X * NewTimeTableView.LocationWidth;
            var top = (int)(measurable.Y * NewTimeTableView.PixelsPerMinute);
            var wid = measurable.Width * NewTimeTableView.LocationWidth; 
            var height = (int)(measurable.Minutes * NewTimeTableView.PixelsPerMinute);

            return new NodeRect(left, top, wid + left, height + top);
        }
    }
}
