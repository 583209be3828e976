/*
 * Converts time intervals into pixel heights on a timeline where some periods are stretched or
 * squeezed by a curvature factor. LoadTimeIntervals builds the interval map from the stored curves
 * and the day breaks, which have factor 0, inserting filler intervals with factor 1 between
 * consecutive entries. CalculateHeightInPixels splits a requested interval at map boundaries,
 * using NextBreak, and adds up minutes × pixelsInMinute × the factor at each piece's start. Day
 * breaks must be added before LoadTimeIntervals, and LoadTimeIntervals must run before any height
 * is computed, since the map is created there.
 */
using System.Collections.Generic;
using Cirrious.CrossCore;
using Events.Conference;
using Events.DAL.Accessors;
using Events.Domain.Entities;
using Events.Logging;
using Events.PlatformBridge;
using Events.Utils;
using System;
using System.Linq;
using Events.Extensions;


namespace Events.Services.TimeCurvature
{
	sealed class TimeCurvatureCalculator
	{
		/// <summary>
		/// Each boundary crossing adds one level, so a request that spans more pieces than this
		/// limit gets height 0 for the rest of the interval.
		/// </summary>
		private const int MaxRecursionDepth = 100;
		readonly IConference _conference;
		private TimeZoneInfo _conferenceTimeZone;
		private List<DateTimeInterval> _daybreaks = new List<DateTimeInterval>();
		/// <summary>
		/// Keys are in the conference time zone and were inserted in ascending start order;
		/// IsIntervalLinear and NextBreak take the first and last entries as the timeline's ends.
		/// </summary>
		private Dictionary<DateTimeInterval, float> _curveByTimeIntervalMap;      
		private readonly ILogger _logger;

		public TimeCurvatureCalculator (IConference conference)
		{
			_conference = conference;
			_logger = LoggerFactory.Create<TimeCurvatureCalculator> ();
		}

		private TimeZoneInfo ConferenceTimeZone
		{
			get
			{
				// The provider is resolved on every read, even after the time zone has been
				// cached. A null result is not cached, so it is fetched again next time.
				var timeZoneProvider = Mvx.Resolve<ITimeZoneProvider>();
				_conferenceTimeZone = _conferenceTimeZone ?? timeZoneProvider.GetConferenceTimeZone(_conference.Id);
				return _conferenceTimeZone;
			}
		}

		public void LoadTimeIntervals (ITimeCurvatureAccessor timeCurvatureAccessor)
		{
			_curveByTimeIntervalMap = new Dictionary<DateTimeInterval, float>();

			// Sorting by UTC start places day breaks and curves in timeline order no matter the
			// order in which breaks were added.
			var sortedTimeCurvature = MergeWithDaybreaksAndCheckForOverlaps(timeCurvatureAccessor.All())
				.OrderBy(c => c.StartUtc).ToList();

			var curveCount = sortedTimeCurvature.Count;

			if (curveCount == 0)
			{
				return;
			}

			var firstCurveTime = sortedTimeCurvature[0];

			_curveByTimeIntervalMap.Add(new DateTimeInterval ( 
				firstCurveTime.StartUtc.ToConferenceTimeZone(),
				firstCurveTime.EndUtc.ToConferenceTimeZone()), firstCurveTime.CurvatureFactor);

			if (curveCount == 1)
			{
				return;
			}

			// Tracks the end of the previous entry, so each new entry is preceded by a filler
			// interval that covers the gap since that end.
			DateTime previousItemEnd = firstCurveTime.EndUtc.ToConferenceTimeZone();

			for (var i = 1; i < curveCount; i++)
			{
				TimeCurvatureEntity entity = sortedTimeCurvature[i];

				var curveBeginning = entity.StartUtc.ToConferenceTimeZone();
				var curveEnd = entity.EndUtc.ToConferenceTimeZone();

				var linearInterval = new DateTimeInterval ( 
						previousItemEnd,
						curveBeginning);

				//here we smooth the triggers on curvature, 
				//adding linear time slots between curvatures, 
				//because we'd like to have some average curvature in those intervals.
				//So, Linear is the right name for that slots
				_curveByTimeIntervalMap.Add(linearInterval, 1f);
					
				// Factor 0 from a day break makes that span take no height. Negative factors are
				// stored here but ignored later by CurvatureForTime.
				var curveInterval = new DateTimeInterval(
					curveBeginning,
					curveEnd);

				_curveByTimeIntervalMap.Add(curveInterval, entity.CurvatureFactor);


				previousItemEnd = curveEnd;
			}
		}

		private float CurvatureForTime(DateTime time)
		{
			// 1 is the fallback factor: used when no interval contains the time, when the stored
			// factor is negative, and when the lookup throws.
			float result = 1f;
			try
			{
				float curvature = result;
				var contained = _curveByTimeIntervalMap
					.Where (kv => kv.Key.Contains (time))
					.Select (kv => kv.Value);
				if (contained.Any ())
				{
					// If several intervals contain the time, the one inserted first wins.
					curvature = contained.First();
				}

				if (curvature >= 0)
				{
					result = curvature;
				}
			}
			catch (Exception)
			{
				_logger.Error ("Incorrect json! curvature of time values overlaped");
			}

			return result;
		}

		private bool IsIntervalLinear (DateTimeInterval interval)
		{
			// With no map entries, any interval is drawn at factor 1 in a single piece.
			if (_curveByTimeIntervalMap.Count == 0) 
			{
				return true;
			}

			// An interval that lies inside one map entry has a single factor, so it needs no
			// splitting.
			if (_curveByTimeIntervalMap.Any (kv => kv.Key.Contains(interval))) 
			{
				return true;
			}

			DateTime firstMarkerTime = _curveByTimeIntervalMap.Select(kv=>kv.Key.Beginning).First();
			DateTime lastMarkerTime = _curveByTimeIntervalMap.Select(kv=>kv.Key.End).Last();

			// Example: with the map covering 9:00 to 18:00, 18:00–19:00 and 8:00–8:30 count as
			// linear, while 8:30–9:30 is split at 9:00.
			var result = (interval.End >= lastMarkerTime && interval.Beginning >= lastMarkerTime)
				|| (interval.Beginning < firstMarkerTime && interval.End < firstMarkerTime);
			return result;
		}

		/// <summary>
		/// Day breaks are added first with factor 0. A source curve that contains a break, lies
		/// strictly inside one, or partly overlaps one, is dropped, so breaks take precedence.
		/// </summary>
		private IEnumerable<TimeCurvatureEntity> MergeWithDaybreaksAndCheckForOverlaps(ICollection<TimeCurvatureEntity> source)
		{
			var result = new List<TimeCurvatureEntity>(source.Count + _daybreaks.Count);

			foreach (var daybreak in _daybreaks)
			{
				result.Add(
					new TimeCurvatureEntity
					{
						StartUtc = FromConferenceTimeZoneToUtc(daybreak.Beginning), 
						EndUtc = FromConferenceTimeZoneToUtc(daybreak.End), 
						CurvatureFactor = 0f
					});
			}

			// The result list grows as curves are accepted, so a curve is also dropped when it
			// overlaps a curve accepted earlier from the source: the earlier one wins.
			foreach (var curvature in source.Where(src => !result.Any(
						e => (e.StartUtc >= src.StartUtc && e.EndUtc <= src.EndUtc) 
					    ||   (e.StartUtc < src.StartUtc && e.EndUtc > src.EndUtc)
					    ||   (e.StartUtc < src.EndUtc && e.EndUtc > src.StartUtc))))
			{
				result.Add(curvature);
			}

			return result;
		}

		private DateTime FromConferenceTimeZoneToUtc (DateTime src)
		{
			// Setting the kind to Unspecified makes GetUtcOffset treat the value as wall-clock
			// time in the conference zone. Example: 10:00 in a zone at +03:00 becomes 07:00 UTC.
			var unspecifiedSrc = DateTime.SpecifyKind(src, DateTimeKind.Unspecified);
			var correctDestination = new DateTimeOffset (unspecifiedSrc, ConferenceTimeZone.GetUtcOffset (unspecifiedSrc))
				.ToOffset (TimeZoneInfo.Utc.GetUtcOffset (unspecifiedSrc))
				.DateTime;
			return DateTime.SpecifyKind(correctDestination,   DateTimeKind.Utc);
		}

		private DateTime NextBreak (DateTime time)
		{
			try 
			{
				// SingleOrDefault throws when more than one interval contains the time; the catch
				// below then returns default(DateTime).
				DateTimeInterval curveInterval = _curveByTimeIntervalMap
					.Where(kv => kv.Key.Contains(time))
					.Select (kv => kv.Key)
					.SingleOrDefault();
				if (curveInterval != null)
				{
					return curveInterval.End;
				}

				// After the last interval there is no further break, which is signalled by
				// default(DateTime).
				bool isLastInterval = _curveByTimeIntervalMap.All(kv => kv.Key.End <= time);
				if (isLastInterval) 
				{
					return default(DateTime);
				}

				// Before the first interval, the next break is the timeline's first beginning.
				bool isFirstInterval = _curveByTimeIntervalMap.All(kv => kv.Key.Beginning > time);
				if (isFirstInterval)
				{
					return _curveByTimeIntervalMap
						.Select (kv => kv.Key.Beginning)
						.First();
				}

				_logger.Debug ("unknow error at TimeCurvatureService.NextBreak(time:{0})", time.ToString ());

				return default(DateTime);
			}
			catch (Exception)
			{
				return default(DateTime);
			}
		}

		/// <summary>
		/// Takes effect only at the next LoadTimeIntervals call, which merges the breaks into the
		/// map.
		/// </summary>
		public void AddDayBreak(DateTimeInterval interval)
		{
			_daybreaks.Add(interval);
		}

		public void RemoveAllbreaks()
		{
			// The map keeps the old breaks until LoadTimeIntervals runs again.
			_daybreaks = new List<DateTimeInterval>();
		}

		public float CalculateHeightInPixels(DateTimeInterval interval, float pixelsInMinute)
		{        
			return CalculateHeightInPixels(interval.Beginning, interval.End, pixelsInMinute);
		}

		public float CalculateHeightInPixels(DateTime start, DateTime end, float pixelsInMinute)
		{        
			return CalculateHeightInPixels(start, end, pixelsInMinute, 0);
		}

		public float CalculateHeightInPixels(DateTime start, DateTime end, 
												  float pixelsInMinute, 
												  int depth)
		{	
			if (depth > MaxRecursionDepth)
			{
				_logger.Error("The recursion limit exceed. The height is 0f for [{0}, {1}]", start, end);
				return 0f;
			}

			var limit = new DateTimeInterval (start, end);

			bool isIntervalLinear = IsIntervalLinear (limit);

			if (isIntervalLinear)
			{
				return CalculateLinearInterval(start, end, pixelsInMinute);
			}

			// Non-linear case: measures from start up to the next boundary at the start's factor,
			// then recurses from that boundary to end.
			float height = 0f;
			var nextBreak = NextBreak(start);

			height += CalculateLinearInterval (start, nextBreak, pixelsInMinute);
			height += CalculateHeightInPixels(nextBreak, end, pixelsInMinute, depth + 1);

			return height;
		}

		private float CalculateLinearInterval(DateTime start, DateTime end, float pixelsInMinute)
		{
			// The whole piece uses the factor at its start; callers split intervals so that a
			// piece does not cross a boundary. Example: 30 minutes inside a factor-2 interval at
			// 1.5 pixels per minute gives 30 × 1.5 × 2 = 90.
			var curveParameter =	CurvatureForTime (start);

			var diff = end - start;
			var minutes = diff.TotalMinutes;

			var height = minutes * pixelsInMinute * curveParameter;

			return (float)height;
		}
	}
}
