/*
 * Holds a view's four margins in pixels as a value whose sides are set only by the constructor;
 * Empty has all four at zero.
 */
namespace Android.Views
{
    /// <summary>
    /// The four margins of a view, in pixels.
    /// </summary>
    internal struct ViewMargins
    {
        public static readonly ViewMargins Empty = new ViewMargins(0, 0, 0, 0);

        /// <summary>
        /// The arguments go left, top, right, bottom, clockwise from the left edge.
        /// </summary>
        public ViewMargins(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }
}
