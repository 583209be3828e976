/*
 * Builds the "what's on" list from non-filler sessions that are running now or start within the
 * next 15 minutes, wrapping each sorted group in FavoriteReportViewModel items. LazyLoadReports
 * runs in the constructor, and again on a background task whenever UpdateApplied arrives while
 * subscribed. It fills Sections and Cells with one entry per non-empty group, then flattens them
 * into Reports, whose setter also raises IsEmpty.
 */
using System;
using Events.DAL;
using System.Linq;
using System.Collections.Generic;
using Events.Domain.Entities;
using Events.Utils;
using Events.Logging;
using System.Threading.Tasks;
using Events.Data.Domain;
using Events.Conference;

namespace Events.ViewModels
{
	public class WhatsOnListViewModel : BaseConferenceViewModel
	{
		private const int _soonDurationMinutes = 15;

		private List<FavoriteReportViewModel> _nowEvents;
		private List<FavoriteReportViewModel> _soonEvents;

		private readonly NotificationCenter _notificationCenter;
		private readonly ISessionsAccessor _sessionRepository;
		private readonly ILogger _logger;

		public WhatsOnListViewModel (ISessionsAccessor sessionRep, 
		                             ILogger logger,
		                             NotificationCenter notificationCenter)
		{
			_sessionRepository = sessionRep;
			_notificationCenter = notificationCenter;
			_logger = logger;
			LazyLoadReports ();
		}

		private static readonly StandartNotificationsList[] _subscribtionList = new []
		{
			StandartNotificationsList.UpdateApplied,
		};

		public void SubscribeToEvents()
		{
			_notificationCenter.AddObserverForNotification (_subscribtionList,
			                                               UpdateHasApplied);
		}

		public void UnsubscribeFromEvents()
		{
			_notificationCenter.RemoveObserver (_subscribtionList,
			                                   UpdateHasApplied);
		}

		void UpdateHasApplied (object sender, NotificationEventArgs args)
		{
			Task.Run (() =>
			{
				LazyLoadReports ();
			});
		}


		public string[] Sections {get; private set;}
		public List<FavoriteReportViewModel>[] Cells { get; private set; }

		private List<FavoriteReportViewModel> _reports;

		/// <summary>
		/// Assigning the same reference does nothing; otherwise both Reports and IsEmpty are
		/// raised.
		/// </summary>
		public List<FavoriteReportViewModel> Reports {
			get { return _reports;  }
			private set { 
				if (_reports == value)
					return;
				_reports = value;
				RaisePropertyChanged (() => Reports);
				RaisePropertyChanged (() => IsEmpty);
			}
		}

		public bool IsEmpty
		{
			get
			{
				return Reports == null || !Reports.Any ();
			}
		}

		/// <summary>
		/// Returns null for empty input, or on any exception after logging it, and PrepareCells
		/// treats null as a missing section. Items are sorted by start time, then end time. The
		/// first item always shows its location, and each later item shows its location when its
		/// lowest location Position or its conference-time date differs from the previous item.
		/// </summary>
		private List<FavoriteReportViewModel> PrepareReports(IEnumerable<EventShortEntity> list)
		{
			try
			{
				var result = new List<FavoriteReportViewModel> ();

				if (list.Any ())
				{
					list = list.OrderBy (model => model.RealStartTimeUtc)
					           .ThenBy (model => model.RealEndTimeUtc)
					           .ToList ();

					FavoriteReportViewModel lastItem = null;
					EventShortEntity lastReport = null;

					lastReport = list.First ();
					lastItem = FavoriteReportViewModel.CreateInstance (lastReport);
					lastItem.ShouldDisplayLocation = true;
					result.Add (lastItem);

					var previousReport = lastReport;
					var previousItem = lastItem;
					int idx = 0;
					foreach (var report in list)
					{
						// The first element was already added before the loop, so it is skipped
						// here.
						if (idx++ == 0)
						{
							continue;
						}

						var workItem = FavoriteReportViewModel.CreateInstance (report);

						// Example: A runs 10:00–11:00 and B runs 10:30–11:30; B starts before A
						// ends, so A gets its End flag and B its Beginning flag.
						if (report.RealStartTimeUtc < previousReport.RealEndTimeUtc)
						{
						    workItem.IntersectionFlags.Beginning = previousItem.IntersectionFlags.End = true;
						}

						if (!workItem.ShouldDisplayLocation)
						{
							// Min over nullable positions yields null for an empty LocationList
							// instead of throwing, so two sessions without locations compare as
							// equal.
							if (report.LocationList.Min (l => (int?)l.Position) != previousReport.LocationList.Min (l => (int?)l.Position) ||
								report.RealStartTimeUtc.ToConferenceTimeZone().Date != previousReport.RealStartTimeUtc.ToConferenceTimeZone().Date)
							{
								workItem.ShouldDisplayLocation = true;
							}
						}
						previousReport = report;
						previousItem = workItem;
						result.Add (workItem);
					}

					return result;
				}
			}
			catch (Exception e)
			{
				_logger.Error (e);
			}
			return null;
		}

		private List<FavoriteReportViewModel>[] PrepareCells()
		{
			// Stays null when both groups are null, and Sections is then left unchanged. Otherwise
			// the now group comes before the soon group, and Sections matches Cells index for
			// index.
			List<FavoriteReportViewModel>[] cells = null;

			if (_nowEvents != null)
			{
				if (_soonEvents != null)
				{
					cells = new List<FavoriteReportViewModel>[2];
					cells [0] = _nowEvents;
					cells [1] = _soonEvents;
					Sections = new []{ Strings.Whats_on_section_now,
									   Strings.Whats_on_sections_soon };
				}
				else
				{
					cells = new List<FavoriteReportViewModel>[1];
					cells [0] = _nowEvents;
					Sections = new []{ Strings.Whats_on_section_now };
				}
			}
			else if (_soonEvents != null)
			{
				cells = new List<FavoriteReportViewModel>[1];
				cells [0] = _soonEvents;
				Sections = new []{ Strings.Whats_on_sections_soon };
			}

			return cells;
		}

		private void LazyLoadReports()
		{
			// Clearing Reports first raises its change (unless it is already null), so bound views
			// show an empty state while the lists are rebuilt.
			Cells = null;
			Reports = null;

			DateTime timestamp = Events.Utils.EVDateTime.UtcNow;

			var sessions = _sessionRepository.All().Where (e => e.Style != EventStyle.FillerEvent).ToList();

			// A session is "now" when start <= timestamp < end, and "soon" when it starts after
			// timestamp but within 15 minutes. At 10:00, a session starting at 10:15 is soon and
			// one starting at 10:16 is not, so the two groups never overlap.
			var now = sessions.Where (e => e.RealStartTimeUtc <= timestamp && timestamp < e.RealEndTimeUtc).ToList();
			var soon = sessions
				.Where (e => timestamp < e.RealStartTimeUtc && e.RealStartTimeUtc <= timestamp.AddMinutes (_soonDurationMinutes)).ToList();

			_nowEvents = PrepareReports(now);
			_soonEvents = PrepareReports(soon);

			Cells = PrepareCells ();

			// Lists the now items first, then the soon items.
			Reports = Cells == null ? null : new List<FavoriteReportViewModel> (Cells.SelectMany (e => e));
		}
	}
}
