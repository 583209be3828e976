/*
 * Base for conference screens. It adds opening the main menu, detecting whether the view model was
 * created by a back-navigation pop, and a few older helpers. Both menu commands end in ShowMenu,
 * which reports the current screen as inactive to analytics and then asks a custom presenter for
 * MainMenuViewModel.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.WebBrowser;
using Cirrious.MvvmCross.ViewModels;

using Events.Analytics;
using Events.Conference;
using Events.Services;


namespace Events.ViewModels
{
    public abstract class BaseConferenceViewModel : BaseViewModel
    {
// ReSharper disable once InconsistentNaming
        public const string DataChangedAdditional = "BaseViewModel#DataChanged";
        private MvxCommand _showMenuCommand;

        protected BaseConferenceViewModel()
        {
        }

        [Obsolete ("Use platform dependies")]
        public virtual string TitleColor
        {
            get 
            {
                // Needs a current conference to be set in IConferenceManager when read; the colour
                // comes from its settings.
                return Mvx.Resolve<IConferenceManager>().CurrentConference.Settings.ConferenceColor;
            }    
        }

        public bool IsCreatedFromPopRequest
        {
            get
            {
                // True only for view models shown through BaseViewModel.ShowPreviousView, which
                // passes MvxPopRequestAdditional as the additional info.
                return (RequestedBy != null && MvxPopRequestAdditional.Equals(RequestedBy.AdditionalInfo));
            }
        }

        public virtual bool DisposeOnPop
        {
            get;
            set;
        }

        [Obsolete("Don't use it;")]
        public void ShowPage(string url)
        {
            // The plugin loader runs first, because the next line resolves IMvxWebBrowserTask from
            // the container.
            PluginLoader.Instance.EnsureLoaded();
            Mvx.Resolve<IMvxWebBrowserTask>().ShowWebPage(url);
        }

        public ICommand MenuClick
        {
            get
            {
// ReSharper disable once CSharpWarnings::CS0472
                return new MvxCommand(OnMenuClicked);
            }
        }

        protected virtual void OnMenuClicked()
        {
            ShowMenu();
        }

        public ICommand ShowMenuCommand
        {
            get
            {
                // Created once and reused, so bindings get the same command instance on every
                // read.
                _showMenuCommand = _showMenuCommand ?? new MvxCommand(ShowMenu);
                return _showMenuCommand;
            }
        }

        public virtual void ShowMenu()
        {
            Mvx.Resolve<IAnalyticsService>().TrackScreenBecomeInactive(Title);
            // The presenter receives the concrete subclass name as additional info, which
            // identifies the screen that opened the menu.
            var requestedBy = new MvxRequestedBy(MvxRequestedByType.CustomPresenter, GetType().Name);
            ShowViewModel<MainMenuViewModel>(navigationSettings: requestedBy);
        }        
    }
}
