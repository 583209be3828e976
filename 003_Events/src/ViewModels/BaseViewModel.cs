/*
 * Common base for view models, covering the title, navigation back and analytics screen tracking.
 * Start reports the screen as active, and ShowPreviousView reports it as inactive before asking
 * for a pop of the current view model type. The POP marker it sends is what
 * BaseConferenceViewModel.IsCreatedFromPopRequest checks. Subclasses override the
 * additional-button members and the back handling.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;

using Events.Analytics;


namespace Events.ViewModels
{
    public abstract class BaseViewModel : MvxViewModel
    {
        public const string MvxPopRequestAdditional = "POP";

        /// <summary>
        /// One shared no-op handler, so the default AdditionalClickCommand can be executed and does
        /// nothing.
        /// </summary>
        private static readonly Action FakeCommandHandler = () => { };

        private string _title = string.Empty;

        protected BaseViewModel()
        {
        }

        public virtual string Title
        {
            get { return _title; }
            set
            {
                // Setting an equal title raises no PropertyChanged event, so bound views are not
                // refreshed for nothing.
                if (_title == value)
                {
                    return;
                }

                _title = value; 
                RaisePropertyChanged(() => Title);
            }
        }

        public virtual bool ShowAdditional
        {
            get { return false; }
        }

        public virtual string AdditionalText
        {
            get { return null; }
        }

        public virtual ICommand AdditionalClickCommand
        {          
            get
            {
// ReSharper disable once CSharpWarnings::CS0472
                return new MvxCommand(FakeCommandHandler);
            }
        }

        public virtual bool HandleBackButtonPress()
        {
            return false;
        }

        public ICommand BackClick
        {
            get
            {
                return new MvxCommand(OnBackPressed);
            }
        }

        protected virtual void OnBackPressed()
        {
            ShowPreviousView();
        }

        public void ShowPreviousView()
        {
            // The title starts as an empty string, so the type name is used only when Title has
            // been set to null.
            Mvx.Resolve<IAnalyticsService>().TrackScreenBecomeInactive(Title ?? GetType().Name);

            var requestedBy = new MvxRequestedBy(MvxRequestedByType.NavigationHistoryPop, MvxPopRequestAdditional);
            // Requests a view model of the same concrete type with a navigation-history pop; how
            // that navigates back is left to the presenter.
            ShowViewModel(GetType(), navigationSettings: requestedBy);
        }

        public override void Start()
        {
            base.Start();
            // Reported after base.Start, using the title as it stands at that moment.
            Mvx.Resolve<IAnalyticsService>().TrackScreenBecomeActive(Title ?? GetType().Name);
        }
    }
}
