/*
 * A mutable width and height pair of floats with an Empty constant and two equivalent emptiness
 * tests.
 */
using Android.Graphics;

namespace Events.Android.Utils
{
	public struct Dimension
	{
		public readonly static Dimension Empty = new Dimension(0, 0);

		public float Width;
		public float Height;

		public Dimension(float width, float height)
		{
			Width = width;
			Height = height;
		}

		public Dimension (Dimension source) : this (source.Width, source.Height)
		{
		}

		public override string ToString()
		{
			return string.Format("[w={0}; h={1}]", Width, Height);
		}

		public Dimension Clone()
		{
			return new Dimension { Height = Height, Width = Width };
		}

		public static bool IsMpty (Dimension dim)
		{
			// Only both sides zero count as empty; 0x5 does not.
			return dim.Width == 0 && dim.Height == 0;
		}

		public bool IsEmpty => Height == 0 && Width == 0;
	}
}
