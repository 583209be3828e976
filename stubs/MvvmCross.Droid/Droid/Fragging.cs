// Stand-in for MvvmCross 3's Cirrious.MvvmCross.Droid.Fragging(.Fragments): a support-library fragment with a binding context, whose view model is its data context.
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Droid.Fragging
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cirrious.MvvmCross.Droid.Fragging.Fragments
{
    // The binding context inflates with the inflater given to OnCreateView (the activity's before that).
    public class MvxFragment : Android.Support.V4.App.Fragment, IMvxBindingContextOwner, IMvxLayoutInflater
    {
        private LayoutInflater _inflater;

        public MvxFragment()
        {
            BindingContext = new MvxAndroidBindingContext(null, this);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set
            {
                DataContext = value;
                OnViewModelSet();
            }
        }

        LayoutInflater IMvxLayoutInflater.LayoutInflater
        {
            get { return _inflater ?? (Activity == null ? null : Activity.LayoutInflater); }
        }

        public virtual void OnViewModelSet()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _inflater = inflater;
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        // The views go with their bindings; the next OnCreateView inflates and binds anew.
        public override void OnDestroyView()
        {
            BindingContext.ClearAllBindings();
            base.OnDestroyView();
        }
    }
}
