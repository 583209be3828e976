/*
 * Left and right segment states, each with a selected variant.
 */
namespace Events.ViewModels
{
    public enum SegmentStates
    {
        LeftSelected,
        RightSelected,
        Left,
        Right
    }
}
