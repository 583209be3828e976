using System;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using Events.ViewModels;

namespace Events.Navigation
{
    /// <summary>
    /// Builds the action that goes one screen back. The presenter hands the request, marked "POP",
    /// to the conference host, which pops its back stack; without a conference host the top
    /// activity finishes.
    /// </summary>
    public static class BackNavigation
    {
        public static Action CreateAction()
        {
            return CreateAction(null);
        }

        /// <summary>
        /// The parameters reach the host's Pop, e.g. "ShouldShowTimetable" = "true" shows the
        /// schedule when nothing is left to pop.
        /// </summary>
        public static Action CreateAction(MvxBundle parameters)
        {
            return () =>
            {
                var request = new MvxViewModelRequest(typeof(MainMenuViewModel), parameters, null,
                    new MvxRequestedBy(MvxRequestedByType.NavigationHistoryPop, BaseViewModel.MvxPopRequestAdditional));
                Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(request);
            };
        }
    }
}
