/*
 * Represents a span between two instants and answers containment and ordering questions about it.
 * Contains treats the span as half-open, including Beginning and excluding End, and Union returns
 * the smallest span covering both inputs.
 */
using System;

namespace Events.Services.TimeCurvature
{
    public class DateTimeInterval
    {
        public DateTimeInterval(DateTime beginning, DateTime end)
        {
            Beginning = beginning;
            End = end;
        }

        public DateTime Beginning { get; set; }
        public DateTime End { get; set; }

        /// <summary>
        /// Takes the earlier beginning and the later end, so any gap is filled: [9:00,10:00) with
        /// [11:00,12:00) gives [9:00,12:00).
        /// </summary>
        public DateTimeInterval Union(DateTimeInterval other)
        {
            var newBeginning = Beginning < other.Beginning ? Beginning : other.Beginning;
            var newEnd = End > other.End ? End : other.End;

            return new DateTimeInterval(newBeginning, newEnd);
        }

        public bool Contains(DateTime time)
        {
            return time >= Beginning && time < End;
        }

        public bool Contains(DateTimeInterval interval)
        {
            // Uses a strict comparison on End, so an interval ending exactly at this End is not
            // counted as contained.
            return interval.Beginning >= Beginning && interval.End < End;
        }

        public override string ToString()
        {
            return string.Format("[DateTimeInterval: Beginning={0} , End={1}]", Beginning.ToString("dd.MM HH:mm zzz"), End.ToString("dd.MM HH:mm zzz"));    
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Beginning and End get the same weight, so swapping them yields the same hash.
                return 42 +
                    17 * Beginning.GetHashCode() +
                    17 * End.GetHashCode();
            }
        }

        public static bool operator>(DateTimeInterval interval, DateTime time) {
            return interval.End >= time && interval.Beginning > time;
        }

        public static bool operator<(DateTimeInterval interval, DateTime time) {
            return interval.End < time && interval.Beginning < time;
        }
    }
}
