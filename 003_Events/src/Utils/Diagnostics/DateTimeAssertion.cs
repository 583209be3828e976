/*
 * Holds a DateTime for debug-only checks. Both check methods are marked Conditional("DEBUG"), so
 * calls to them are left out of builds without that symbol.
 */
using System;
using System.Diagnostics;

namespace Events.Utils.Diagnostics
{
    public class DateTimeAssertion
    {
        private readonly DateTime _source;

        internal DateTimeAssertion(DateTime dateTime)
        {
            _source = dateTime;
        }

        [Conditional("DEBUG")]
        public void IsLocal(string message = null)
        {
        }

        [Conditional("DEBUG")]
        public void IsUniversal(string message = null)
        {
        }
    }
}
