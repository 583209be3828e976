namespace Events.ViewModels
{
    using Cirrious.MvvmCross.ViewModels;

    using Events.Logging;
    using Events.PlatformBridge;

    /// <summary>
    /// Networking login screen is similar to the common Universal login except:
    /// 1. Back button shows main menu.
    /// </summary>
    public sealed class NetworkingLoginViewModel : UniversalWebViewModel
    {
        public NetworkingLoginViewModel(IConferenceManager conferenceManager, ILogger logger, IConfirmationService confirmationService) : base(conferenceManager, logger, confirmationService)
        {
        }

        protected override void OnBackPressed()
        {
            var bundle = new MvxBundle();
            bundle.Data.Add("CLEAR_TOP", bool.TrueString);
            ShowViewModel<MainMenuViewModel>((IMvxBundle)null, bundle, null);
        }
    }
}
