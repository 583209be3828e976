/*
 * Base class for activities bound to a view model of type TViewModel; it exposes the base
 * ViewModel as that type.
 */
namespace Events.Android.Views {
    using global::Android.App;
    using global::Android.Content.PM;
    using global::Android.Media;
    using global::Android.OS;
    using global::Android.Runtime;
    using global::Android.Views;
    using global::Android.Views.InputMethods;
    using Cirrious.CrossCore;
    using Cirrious.CrossCore.Platform;
    using Cirrious.MvvmCross.ViewModels;
    using Services;

    public abstract class BaseActivity<TViewModel> : MvxActionBarActivity
        where TViewModel : class, IMvxViewModel {
        public new TViewModel ViewModel {
            // The cast throws InvalidCastException if the base holds a view model of a different
            // type.
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
}
