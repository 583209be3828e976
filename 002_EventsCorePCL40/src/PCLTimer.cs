/*
 * Wraps System.Threading.Timer so callers can supply their own PCLTimerCallback delegate. The
 * inner timer calls a private method, which forwards the state to the stored delegate. Change and
 * Dispose pass straight through to the inner timer.
 */
using System;
using System.Threading;

namespace Events.Core.PCL40
{
    public sealed class PCLTimer : IDisposable
    {
        private Timer _timer;
        private PCLTimerCallback _action;

        public PCLTimer(PCLTimerCallback action, object state, TimeSpan dueTime, TimeSpan period)
        {
            _action = action;
            // The private method is passed instead of _action because the two delegate types
            // differ and cannot be converted directly.
            _timer = new Timer(PCLTimerCallback, state, dueTime, period);
        }
        public PCLTimer(PCLTimerCallback action, object state, int dueTime, int period)
        {
            _action = action;
            _timer = new Timer(PCLTimerCallback, state, dueTime, period);
        }

        /// <summary>
        /// Uses null as the state, so the callback receives null on each tick.
        /// </summary>
        public PCLTimer(PCLTimerCallback action, TimeSpan dueTime, TimeSpan period)
            : this(action, null, dueTime, period)
        { }

        private void PCLTimerCallback(object state)
        {
            // Timer callbacks run on thread pool threads.
            _action(state);
        }

        public bool Change(TimeSpan dueTime, TimeSpan period)
        {
            return _timer.Change(dueTime, period);
        }
        /// <summary>
        /// Times are in milliseconds, and Timeout.Infinite (-1) disables that part of the schedule.
        /// </summary>
        public bool Change(int dueTime, int period)
        {
            return _timer.Change(dueTime, period);
        }

        public void Dispose()
        {
            if (_timer != null)
                _timer.Dispose();
        }
    }

    public delegate void PCLTimerCallback(object state);            
}
