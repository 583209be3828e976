/*
 * Binds the shared contact-list view to SpeakerListViewModel; all list behaviour comes from the
 * generic base class.
 */
using Android.Widget;
using Android.Graphics;
using Android.Content;

using Cirrious.MvvmCross.Binding.Droid.Views;

using Events.ViewModels;

namespace Events.Android.Views
{
    internal sealed class SpeakerListView : BaseContactListView<SpeakerListViewModel>
    {
        public SpeakerListView()
        {
        }
    }
}
