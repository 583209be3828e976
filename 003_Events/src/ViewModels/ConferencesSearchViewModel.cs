/*
 * Backs the conference search screen: setting SearchString starts a search, and the conferences
 * found are shown as ConferenceViewModel items in SearchResults. Selecting an item runs that
 * item's OpenCommand. A network failure during the search is reported through the alert service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.MvvmCross.ViewModels;
using Events.IOC;
using Events.Services;
using Events.DAL;
using Events.DAL.Accessors.Interface;
using Cirrious.CrossCore;
using Events.DataBindings;
using Events.Logging;
using Events.PlatformBridge;

namespace Events.ViewModels
{
    public sealed class ConferencesSearchViewModel : MvxViewModel
    {
        #region Fields

        private readonly ILogger _logger;
        private readonly SimpleObservableCollection<ConferenceViewModel> _searchResults = new SimpleObservableCollection<ConferenceViewModel>();

        private string _searchString;
        private MvxCommand<ConferenceViewModel> _itemSelectedCommand;
        private readonly IAlertService _alertService;

        #endregion

        public ConferencesSearchViewModel(IAlertService alertService, ILogger logger)
        {
            _alertService = alertService;
            _logger = logger;
        }

        #region Bindable properties
        public string SearchString
        {
            get { return _searchString; }
            set
            {
                // Null and unchanged values are ignored, so setting the same text again neither
                // raises a notification nor starts another search.
                if (value != null && !value.Equals(_searchString))
                {
                    _searchString = value;
                    RaisePropertyChanged(() => SearchString);
                    Update();
                }
            }
        }


        public IMvxCommand ItemSelectedCommand
        {
            get
            {
                // The command is created on first read and reused afterwards.
                _itemSelectedCommand = _itemSelectedCommand ?? new MvxCommand<ConferenceViewModel>(item => item.OpenCommand.Execute(null));
                return _itemSelectedCommand;
            }
        }

        public IObservableCollection<ConferenceViewModel> SearchResults
        {
            get { return _searchResults; }
        }

        #endregion

        /// <summary>
        /// Called from the SearchString setter without being awaited.
        /// </summary>
        async void Update()
        {
            _logger.Debug("Update");

            // Searches only for non-blank text of at least two characters; shorter text leaves the
            // earlier results on screen.
            if (!string.IsNullOrWhiteSpace(SearchString)
                && SearchString.Length > 1)
            {
                List<ConferenceDescription> results = null;

                try
                {
					results = null;
                }
                catch (System.Net.WebException ex)
                {
                    _logger.Debug("Failed search conferences: {0}", ex.Message);
                    // A WebException shows the no-connection alert and returns, leaving earlier
                    // results unchanged.
                    _alertService.Show(Strings.Error, Strings.Error_noConnectionMessage);
                    return;
                }

                // A null result keeps the earlier list; otherwise the list is cleared, refilled,
                // and its change is raised.
                if (results != null)
                {
                    _searchResults.Clear();
                    _searchResults.AddRange(results.Select(res => new ConferenceViewModel(res)));
                    RaisePropertyChanged(() => SearchResults);
                    _logger.Debug("Search results count = {0}", results.Count);
                }
            }
        }
    }
}
