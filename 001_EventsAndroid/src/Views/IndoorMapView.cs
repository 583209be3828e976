using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Events.Android.Controls;
using Events.ViewModels;

namespace Events.Android.Views
{
    /// <summary>
    /// The indoor map: one floor plan at a time, chosen with the floor switcher; the first floor is shown first.
    /// </summary>
    [Register ("events.android.views.IndoorMapView")]
    internal sealed class IndoorMapView : BaseFragmentView<IndoorMapViewModel>
    {
        private ImageView _planView;
        private IndoorFloorSwitcherLayout _floorSwitcher;

        protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
        {
            var view = bindingContext.BindingInflate(Resource.Layout.IndoorMapView, null, false);
            _planView = view.FindViewById<ImageView>(Resource.Id.ImageView);
            _floorSwitcher = view.FindViewById<IndoorFloorSwitcherLayout>(Resource.Id.floorSwitcher);

            var floors = ViewModel.Floors;
            foreach (var floor in floors)
                _floorSwitcher.AddItem(floor.FloorName);
            _floorSwitcher.NotifyCollectionChanged();
            _floorSwitcher.ItemClicked += (sender, e) => ShowFloor(e.Index);
            // The switcher builds its cells on a later pass, so the first floor is chosen after that.
            if (floors.Count > 0)
                _floorSwitcher.Post(() => ShowFloor(0));

            return view;
        }

        private void ShowFloor(int index)
        {
            _floorSwitcher.SetSelectedAt(index);
            // The plan is the image the update downloaded into the conference's files; until then the floor shows none.
            var plan = EVResources.CurrentConferenceResources.GetResource(ViewModel.Floors[index].ImageName);
            using (var bitmap = plan.Exists ? BitmapFactory.DecodeFile(plan.Name) : null)
            {
                _planView.SetImageBitmap(bitmap);
            }
        }
    }
}
