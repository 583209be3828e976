/*
 * Registers a segmented view for MintAttendeesViewModel under a fixed Java name, adding nothing of
 * its own.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Droid.Views;
using Events.ViewModels;

namespace Events.Android.Views
{
    [Register("events.android.views.MintAttendeesView")]
    internal sealed class MintAttendeesView : SegmentedView<MintAttendeesViewModel>
    {
    }
}
