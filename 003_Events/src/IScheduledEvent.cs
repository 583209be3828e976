/*
 * Gives a scheduled item settable integer X, Y, Width and Minutes.
 */
namespace Events
{
	public interface IScheduledEvent
	{
		int X { get; set; }

		int Width { get; set; }

		int Minutes { get; set; }

		int Y { get; set; }
	}
}
