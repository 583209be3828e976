/*
 * Adds a Properties() extension on Display. Its Size reads the display's size in pixels through
 * Display.GetSize into a Java Point, which is disposed once its values are copied.
 */
using Android.Graphics;
using Android.Views;

namespace Events.Android.Utils
{
	internal static class DisplayExtensions
	{
		public static DisplayProperties Properties( this Display self )
		{
			return new DisplayProperties( self );
		}
	}

	internal sealed class DisplayProperties
	{
		private readonly Display _display;
		public DisplayProperties( Display display )
		{
			_display = display;
		}

		public System.Drawing.Size Size
		{
			get
			{
				using ( var point = new Point() )
				{
					_display.GetSize( point );

					return new System.Drawing.Size( point.X, point.Y );
				}
			}
		}
	}
}
