/*
 * Formatting helpers for a tweet feed: a short relative time, a shortened author name, and sorted
 * copies of lists.
 */
using Events.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Events
{
    public static class TwitterExt
    {
        /// <summary>
        ///   Returns a string representation of the time of tweet.
        /// </summary>
        public static string ToTweetTime(this DateTime timestamp)
        {
            // The day comparison below uses the UTC day, and the local offset is added only when
            // formatting today's time or an older date.
            var now = EVDateTime.UtcNow;
            var utcShift = EVDateTime.Now - EVDateTime.UtcNow;

            var isToday = timestamp.DayOfYear == now.DayOfYear;
            var isYesterday = !isToday && timestamp.DayOfYear == now.DayOfYear - 1;

            if (isYesterday)
            {
                return Strings.Tweet_yesterday;
            }

            timestamp = timestamp.Add(utcShift);

            if (isToday)
            {
                return timestamp.ToShortTime();
            }

            return timestamp.ToMonthAndDay();
        }

        public static string ToTweetName(this string name)
        {
            if (name == null)
            {
                return string.Empty;
            }
            // Names of up to 21 characters pass unchanged. Longer ones keep 19 characters plus
            // "...", so a 30-character name becomes 22 characters.
            if (name.Length <= 21)
            {
                return name;
            }
            var trim = name.Substring(0, 19);
            return string.Format("{0}...", trim);
        }

        public static IList<T> SortAscending<T>(this IList<T> list)
        {
            // Returns a new sorted list and leaves the source list as it was. OrderBy keeps the
            // relative order of equal elements.
            return list.OrderBy(e => e).ToList();
        }

        public static IList<T> SortDescending<T>(this IList<T> list)
        {
            return list.OrderByDescending(e => e).ToList();
        }
    }
}
