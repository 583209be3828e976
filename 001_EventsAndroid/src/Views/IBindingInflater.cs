/*
 * Inflates a layout by resource id and returns an MvvmCross Android binding context stack
 * registration.
 */
using Android.Views;

using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

namespace Events.Android.Views
{
    public interface IBindingInflater
    {
        View Inflate(int id);

        MvxBindingContextStackRegistration<IMvxAndroidBindingContext> BindingContext();
    }
}
