/*
 * Typed layer over BaseFragmentView that exposes the view model as TViewModel and saves its state
 * along with the fragment. On save, the view model's state bundle is written into the Android
 * bundle through an IMvxSavedStateConverter, if one is registered. GetSavedStateFromBundle
 * performs the reverse read.
 */
using System.Runtime.InteropServices;
using Android.OS;
using Android.Views;
using Events.ViewModels;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding;
using Com.Lilarcor.Cheeseknife;
using Android.Support.V7.Widget;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore.Platform;

namespace Events.Android.Views
{
	[StructLayout(LayoutKind.Auto)]
	internal abstract class BaseFragmentView<TViewModel> : BaseFragmentView
		where TViewModel: BaseConferenceViewModel
	{
	    protected BaseFragmentView()
	    {
	    }

	    /// <summary>
	    /// Cast on read, so a view model of another type throws InvalidCastException.
	    /// </summary>
	    public virtual new TViewModel ViewModel
	    {
	        get { return (TViewModel)base.ViewModel; }
	        set { base.ViewModel = value; }
	    }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            IMvxSavedStateConverter savedStateConverter;
            // The converter may not be registered yet early in start-up; in that case only the
            // base state is saved.
            if (!Mvx.TryResolve(out savedStateConverter))
            {
                MvxTrace.Trace("No saved state converter available - this is OK if seen during start");
                return;
            }

            if (ViewModel != null)
            {
                var bundle = ViewModel.SaveStateBundle();
                savedStateConverter.Write(outState, bundle);
            }
        }

        /// <summary>
        /// Returns null for a null bundle or when no converter is registered; otherwise returns the
        /// converted MvvmCross bundle.
        /// </summary>
        private static IMvxBundle GetSavedStateFromBundle(Bundle bundle)
        {
            if (bundle == null)
                return null;

            IMvxSavedStateConverter savedStateConverter;
            if (!Mvx.TryResolve(out savedStateConverter))
            {
                MvxTrace.Trace("No saved state converter available - this is OK if seen during start");
                return null;
            }

            return savedStateConverter.Read(bundle);
        }
    }
}
