/*
 * Bit flags giving each corner a distinct power of two, with Top, Bottom, Left, Right and All as
 * unions; for example, Left is 1|8 = 9 and All is 15.
 */
using System;

namespace Events.Android.Misc.Graphics
{
    [Flags]
    internal enum RoundedCorners
    {
        TopLeft = 1,
        TopRight = 2,
        BottomRight = 4,
        BottomLeft = 8,
        Top = TopLeft | TopRight,
        Bottom = BottomRight | BottomLeft,
        Left = TopLeft | BottomLeft,
        Right = TopRight | BottomRight,
        All = TopLeft | TopRight | BottomRight | BottomLeft
    }
}
