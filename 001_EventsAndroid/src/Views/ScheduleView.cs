/*
 * Registers a segmented view for ScheduleViewModel, and all of its behaviour comes from
 * SegmentedView.
 */
using Android.Runtime;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Events.ViewModels;

namespace Events.Android.Views
{
    [Register("events.android.views.ScheduleView")]
    internal sealed class ScheduleView : SegmentedView<ScheduleViewModel>
    {
    }
}
