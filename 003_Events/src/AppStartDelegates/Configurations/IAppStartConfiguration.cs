using Cirrious.MvvmCross.ViewModels;

namespace Events.AppStartDelegates.Configurations
{
    /// <summary>
    /// Start-up inputs handed to the app start logic.
    /// </summary>
    public interface IAppStartConfiguration
    {
        /// <summary>
        /// All work with url is located in AppStartDelegates, obsolete after refactoring
        /// </summary>
        [System.Obsolete]
        string UrlLauncher { get;}

        /// <summary>
        /// Start-up parameters passed on to the first view model.
        /// </summary>
        IMvxBundle Bundle { get; }

        /// <summary>
        /// All work with url is located in AppStartDelegates, obsolete after refactoring
        /// </summary>
        [System.Obsolete]
        bool FromNotification { get; }
    }
}
