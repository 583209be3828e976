/*
 * Value type that splits an Android measure spec int into its mode and size and packs them back
 * through an implicit int conversion, so it can be passed straight to a base OnMeasure.
 */
using System.Diagnostics;
using Android.Views;

namespace Events.Android.Misc.Graphics
{
    [DebuggerDisplay("[MeasureSpecStruct: Mode={Mode} Size={Size}]")]
    internal struct MeasureSpecStruct
    {
        public readonly MeasureSpecMode Mode;
        public readonly int Size;

        public MeasureSpecStruct(int specInt)
        {
            Mode = View.MeasureSpec.GetMode(specInt);
            Size = View.MeasureSpec.GetSize(specInt);
        }

        public MeasureSpecStruct(MeasureSpecMode mode, int size)
        {
            Mode = mode;
            Size = size;
        }

        public static implicit operator int(MeasureSpecStruct self)
        {
            return View.MeasureSpec.MakeMeasureSpec(self.Size, self.Mode);
        }
    }
}
