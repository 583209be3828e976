/*
 * Loads the sessions that the current conference's id storage marks as favorites. It turns them
 * into FavoriteReportViewModel instances grouped by conference-local day. The constructor loads
 * once at once. After SubscribeToEvents, favorites-change and update notifications reload on a
 * long-running task. PrepareReports fills the parallel DayDates and Cells arrays and sets overlap
 * and location flags. LazyLoadReports then flattens the cells into Reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Events.DAL;
using Events.Domain.Entities;
using Events.Logging;
using Events.Services;
using Events.Services.Login;
using Events.Utils;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using Events.Utils.Reflection;

namespace Events.ViewModels
{
    public class FavoritesListViewModel : BaseConferenceViewModel
    {
        private readonly IConferenceManager _conferenceManager;
        private readonly ISessionsAccessor _sessionRepository;
        private readonly NotificationCenter _notificationCenter;
        private readonly ILogger _logger;
        private List<FavoriteReportViewModel> _reports; // favorites reports cache

        public FavoritesListViewModel(
            IConferenceManager conferenceManager,
            ISessionsAccessor sessionRep,
            ILogger logger,
            NotificationCenter notificationCenter
        )
        {
            this._conferenceManager = conferenceManager;
            this._sessionRepository = sessionRep;
            this._notificationCenter = notificationCenter;
            this._logger = logger;
            
            // Reports is filled synchronously during construction, before any subscription exists.
            LazyLoadReports();
        }

        private static readonly StandartNotificationsList[] _subscribtionList = new StandartNotificationsList[]
        {
            StandartNotificationsList.FavoritesHasChanged,
            StandartNotificationsList.UpdateApplied
        };

        /// <summary>
        /// Must be paired with UnsubscribeFromEvents using the same list and handler, so the
        /// notification center can remove the observer.
        /// </summary>
        public void SubscribeToEvents()
        {
            _notificationCenter.AddObserverForNotification(_subscribtionList, FavoritesHaveChanged);
        }

        public void UnsubscribeFromEvents()
        {
            _notificationCenter.RemoveObserver(_subscribtionList, FavoritesHaveChanged);
        }

        private void FavoritesHaveChanged(object sender, NotificationEventArgs args)
        {
            // Forces to actualy load/refresh favorites list.
            Task.Factory.StartNew(LazyLoadReports, TaskCreationOptions.LongRunning);
        }

        #region FFavoritesListViewModelProperties

        public List<FavoriteReportViewModel> Reports
        {
            get
            {
                return _reports;
            }
            private set
            {
                // Assigning the same instance raises nothing; a new list raises change events for
                // both Reports and IsEmpty, which is derived from it.
                if (_reports == value) return;
                _reports = value;
                RaisePropertyChanged(() => Reports);
                RaisePropertyChanged(() => IsEmpty);
            }
        }

        public bool IsEmpty
        {
            get
            {
                return Reports == null || !Reports.Any();
            }
        }

        /// <summary>
        /// Parallel to Cells: DayDates[i] is the conference-local date of every report in Cells[i],
        /// and both are sorted ascending.
        /// </summary>
        public DateTime[] DayDates
        {
            get;
            private set;
        }

        public List<FavoriteReportViewModel>[] Cells
        {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Prepares the VM to displays purposes.
        /// </summary>
        /// <param name="entities">Conference favorite entities.</param>
        private void PrepareReports(IEnumerable<EventShortEntity> entities)
        {
            try
            {
                // Both are cleared first, so no favorites (or an exception) leaves them null, and
                // LazyLoadReports then sets Reports to null.
                DayDates = null;
                Cells = null;
                var cells = new Dictionary<DateTime, List<FavoriteReportViewModel>>();

                if (entities.Any())
                {
                    // Sorting by start time, then end time, makes the overlap and location checks
                    // below compare each session only with its immediate predecessor.
                    var rawReports = entities.OrderBy(model => model.RealStartTimeUtc)
                                             .ThenBy(model => model.RealEndTimeUtc)
                                             .ToList();
                    var earliestReport = rawReports.First();
                    // Render first report.
                    var report = FavoriteReportViewModel.CreateInstance(earliestReport);
                    // Days are grouped by the date in the conference time zone, not UTC, so a
                    // late-evening UTC session can fall on the next day.
                    var reportDate = earliestReport.RealStartTimeUtc.ToConferenceTimeZone().Date;
                    if (!cells.ContainsKey(reportDate))
                        cells[reportDate] = new List<FavoriteReportViewModel>();
                    cells[reportDate].Add(report);
                    // The first session of the whole list always shows its location.
                    report.ShouldDisplayLocation = true;

                    // Render other
                    EventShortEntity previousReportEntity = earliestReport;
                    FavoriteReportViewModel previousReport = report;
                    foreach (var entity in rawReports.Skip(1))
                    {
                        var currentReport = FavoriteReportViewModel.CreateInstance(entity);
                        reportDate = entity.RealStartTimeUtc.ToConferenceTimeZone().Date;
                        // Intersecting events.
                        if (entity.RealStartTimeUtc < previousReportEntity.RealEndTimeUtc)
                            currentReport.IntersectionFlags.Beginning = previousReport.IntersectionFlags.End = true;

                        if (!currentReport.ShouldDisplayLocation)
                        {
                            // An empty LocationList yields null rather than throwing.
                            var currentHallPos = entity.LocationList.Min(l => (int?)l.Position);
                            var previousHallPos = previousReportEntity.LocationList.Min(l => (int?)l.Position);
                            // Location is shown when the lowest hall position changes or a new day
                            // starts. For example, two consecutive sessions in hall position 2 on
                            // the same day show it only on the first.
                            if (currentHallPos != previousHallPos ||
                                entity.RealStartTimeUtc.ToConferenceTimeZone().Date != previousReportEntity.RealStartTimeUtc.ToConferenceTimeZone().Date)
                                currentReport.ShouldDisplayLocation = true;
                        }

                        previousReportEntity = entity;
                        previousReport = currentReport;
                        if (!cells.ContainsKey(reportDate))
                            cells[reportDate] = new List<FavoriteReportViewModel>();
                        cells[reportDate].Add(currentReport);
                    }

                    var keyValuePair = cells.ToArray();
                    // A Dictionary does not promise key order, so entries are sorted by date
                    // before the parallel arrays are built.
                    Array.Sort(keyValuePair, (a, b) => a.Key.CompareTo(b.Key));
                    var cellsOrderByKeys = new List<FavoriteReportViewModel>[keyValuePair.Length];
                    var ordereddates = new DateTime[keyValuePair.Length];
                    for (int i = 0; i < keyValuePair.Length; i++)
                    {
                        cellsOrderByKeys[i] = keyValuePair[i].Value.ToList();
                        ordereddates[i] = keyValuePair[i].Key;
                    }

                    Cells = cellsOrderByKeys;
                    DayDates = ordereddates;
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and leaves both arrays null rather than partially filled.
                _logger.Error(e);
                DayDates = null;
                Cells = null;
            }
        }

        private void LazyLoadReports()
        {
            var idStorage = _conferenceManager.CurrentConference.IdStorage;
            // Favorites are all sessions from the accessor whose id is stored under FavoriteKey
            // for the current conference.
            var favorites = _sessionRepository.All().Where(entity => idStorage.ContainsIdForKey(entity.Id, IdStorageKeys.FavoriteKey));
            PrepareReports(favorites);
            // Flattening in cell order gives all reports sorted by day and then by start and end
            // time.
            Reports = Cells == null ? null : new List<FavoriteReportViewModel>(Cells.SelectMany(e => e));
        }
    }
}
