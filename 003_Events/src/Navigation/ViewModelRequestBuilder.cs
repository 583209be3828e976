using System.Collections.Generic;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace Events.Navigation
{
    /// <summary>
    /// Collects the presentation values of a navigation to TViewModel, then hands the request to
    /// the view dispatcher.
    /// </summary>
    public class ViewModelRequestBuilder<TViewModel>
        where TViewModel : IMvxViewModel
    {
        private readonly Dictionary<string, string> _presentationValues = new Dictionary<string, string>();

        /// <summary>
        /// The presenter only tests that the key is present.
        /// </summary>
        public ViewModelRequestBuilder<TViewModel> WithPresentationFlag(string flag)
        {
            _presentationValues[flag] = bool.TrueString;
            return this;
        }

        public bool Show()
        {
            var request = new MvxViewModelRequest(typeof(TViewModel), new MvxBundle(), new MvxBundle(_presentationValues), MvxRequestedBy.UserAction);
            return Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(request);
        }
    }
}
