/*
 * Adds an extension on MvvmCross navigating objects that returns a new, empty request builder for
 * a chosen view model type.
 */
using Cirrious.MvvmCross.ViewModels;

namespace Events.Navigation
{
	public static class MvxNavigationExtension
	{
		public static ViewModelRequestBuilder<TViewModel> NewViewModelRequestBuilder<TViewModel>(this MvxNavigatingObject @this)
			where TViewModel : IMvxViewModel
		{
			return new ViewModelRequestBuilder<TViewModel>();
		}
	}
}
