/*
 * Base activity that hides the untyped ViewModel with one of type TViewModel; the getter's cast
 * throws if the stored view model is of another type.
 */
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Binding.Droid.Views;
namespace Events.Android.Views
{
    public abstract class BaseActionBarActivity<TViewModel> : MvxActionBarActivity where TViewModel : class, IMvxViewModel
    {
        protected BaseActionBarActivity() { }

        public new  TViewModel ViewModel
        {
            get
            {
                return (TViewModel)base.ViewModel;
            }
            set
            {
                base.ViewModel = value;
            }
        }
    }
}
