/*
 * A fragment for TrackViewModel whose only work is inflating the TrackView layout through the
 * binding context, so the bindings declared in that layout connect to the view model.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Events.ViewModels;

namespace Events.Android.Views
{
    [Register ("events.android.views.TrackView")]
    internal sealed class TrackView : BaseFragmentView<TrackViewModel>
    {
        protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
        {
			return this.BindingInflate(Resource.Layout.TrackView, null, false);
		}
	}
}
