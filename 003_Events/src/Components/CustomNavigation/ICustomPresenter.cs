using System;
using Cirrious.MvvmCross.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace Events.Components.CustomNavigation
{
    /// <summary>
    /// Routes view model requests to registered component containers.
    /// </summary>
    public interface ICustomPresenter
    {
        /// <summary>
        /// Добавляет view для ViewModel(bundle) в container.
        /// </summary>
        void Register(Type viewModelType, IComponentContainer host);

        /// <summary>
        /// Removes the given host from the registrations.
        /// </summary>
        void Unregister(IComponentContainer host);

        /// <summary>
        /// Drops all host objects containers.
        /// </summary>
        void ClearHosts();

        /// <summary>
        /// Notifies the presenter that the side menu has been closed.
        /// </summary>
        void MenuHidden();
    }
}
