using Cirrious.CrossCore.UI;
using Cirrious.MvvmCross.ViewModels;

namespace Events.Components.CustomNavigation
{
    /// <summary>
    /// Host that shows component screens inside a platform navigation stack.
    /// </summary>
    public interface IComponentContainer
    {
        /// <summary>
        /// Pushes specified UIViewController in current UINavigationController.
        /// </summary>
        /// <returns><c>true</c>, if show was successful, <c>false</c>otherwise.</returns>
        /// <param name="request">Request.</param>
        /// <param name="pop">If set to <c>true</c>, pop current controller.</param>
        bool Show(MvxViewModelRequest request, bool pop = false);

        /// <summary>
        /// Remove homeViewController.ViewControllers from top of the stack.
        /// </summary>
        /// <returns><c>true</c>, if pop was successful, <c>false</c> otherwise.</returns>
        /// <param name="request">Request.</param>
        bool Pop(MvxViewModelRequest request);

        /// <summary>
        /// Shows the menu.
        /// </summary>
        bool ShowMenu(MvxViewModelRequest request);
    }
}
