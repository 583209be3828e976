/*
 * Binds the generic segmented view to SegmentedViewModel with no added behaviour.
 */
using Events.ViewModels;

namespace Events.Android.Views
{
    internal sealed class SimpleSegmentedView : SegmentedView<SegmentedViewModel>
    {
        public SimpleSegmentedView()
        {
        }
    }
}
