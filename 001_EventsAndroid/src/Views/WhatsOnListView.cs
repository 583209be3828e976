/*
 * A fragment that inflates the What's On layout with bindings and attaches a WhatsOnListAdapter,
 * built from its own ViewModel, to the list. The view model subscribes to its events in OnResume
 * and unsubscribes in OnPause, so it only reacts while the fragment is in the foreground.
 */
namespace Events.Android.Views {
    using global::Android.Runtime;
    using global::Android.Views;
    using Cirrious.MvvmCross.Binding.BindingContext;
    using Controls.Adapters;
    using Cirrious.MvvmCross.Binding.Droid.Views;

    /// <summary>
    /// The Register attribute fixes the Java class name that Android uses for this type.
    /// </summary>
    [Register("events.android.views.WhatsOnListView")]
    internal sealed class WhatsOnListView : BaseFragmentView<ViewModels.WhatsOnListViewModel> {
        protected override View CreateView(global::Cirrious.MvvmCross.Binding.Droid.BindingContext.IMvxAndroidBindingContext bindingContext, ViewGroup root, global::Android.OS.Bundle savedState) {
            var myView = bindingContext.BindingInflate(Resource.Layout.whatsOnList_View, null);

            var listView = myView.FindViewById<MvxListView>(Resource.Id.WhatsOnView_ListView1);
            listView.Adapter = new WhatsOnListAdapter(myView.Context, bindingContext, ViewModel);

            return myView;
        }

        public override void OnResume() {
            base.OnResume();
            ViewModel.SubscribeToEvents();
        }

        public override void OnPause() {
            base.OnPause();
            ViewModel.UnsubscribeFromEvents();
        }
    }
}
