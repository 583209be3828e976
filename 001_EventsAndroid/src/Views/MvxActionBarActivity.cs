/*
 * Bridges MvvmCross views onto the AppCompat ActionBarActivity. The binding context made in the
 * constructor holds the data context, and ViewModel reads and writes that same data context as an
 * IMvxViewModel. The Android lifecycle callbacks pass on to the MvvmCross view extension methods,
 * each in a set order around the base call.
 */
using Android.OS;
using Android.Support.V7.App;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.ViewModels;

namespace Events.Android.Views
{
    /// <summary>
    /// An Mvx activity on the AppCompat action bar activity: it has a binding context, loads its
    /// view model from the launching intent and inflates its layouts with their bindings.
    /// </summary>
    public class MvxActionBarActivity : ActionBarActivity, IMvxAndroidView
    {
        protected MvxActionBarActivity()
        {
            // The binding context must exist before any lifecycle call, because DataContext and
            // ViewModel use it without a null check.
            BindingContext = new MvxAndroidBindingContext(this, this);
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
                // The data context is stored first, so an OnViewModelSet override already sees the
                // new value through ViewModel.
                OnViewModelSet();
            }
        }

        protected virtual void OnViewModelSet()
        {
        }

        public override void SetContentView(int layoutResId)
        {
            // Inflating through the binding context attaches the layout's bindings; the view then
            // goes to the base SetContentView(View) overload, not back into this override.
            SetContentView(this.BindingInflate(layoutResId, null));
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Runs after the base OnCreate, so the Android activity is set up before the MvvmCross
            // view work begins.
            this.OnViewCreate(bundle);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            this.OnViewSaveInstanceState(outState);
        }

        protected override void OnDestroy()
        {
            // MvvmCross teardown runs before the base OnDestroy, the reverse of the order in
            // OnCreate.
            this.OnViewDestroy();
            base.OnDestroy();
        }
    }
}
