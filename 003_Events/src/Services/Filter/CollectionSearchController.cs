/*
 * Filters an item source in the background against the tokens of a search term and delivers the
 * matches on the main thread. Each StartUpdate cancels the previous search under the lock and
 * takes a fresh token source. An older search that finishes late therefore finds its token
 * cancelled and drops its result. The token is checked in the filter, before dispatching and again
 * on the main thread, because cancellation can arrive between any of these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.CrossCore.Core;

namespace Events.Services.Filter
{
    /// <summary>
    /// Filters the source in the background by the lower-cased, whitespace-separated tokens of a
    /// term and hands the result over on the main thread. A newer search cancels the one before.
    /// </summary>
    public sealed class CollectionSearchController<T>
    {
        private static readonly char[] Separators = { ' ', '\t', '\r', '\n' };

        private readonly Func<T[]> _source;
        private readonly IMvxMainThreadDispatcher _dispatcher;
        private readonly Func<T, string[], bool> _matches;
        private readonly object _lock = new object();
        private CancellationTokenSource _cancellation;
        private string _lastTerm;

        public CollectionSearchController(Func<T[]> source, IMvxMainThreadDispatcher dispatcher, Func<T, string[], bool> matches)
        {
            _source = source;
            _dispatcher = dispatcher;
            _matches = matches;
        }

        public void StartUpdate(string term, Action<IEnumerable<T>> onResult)
        {
            StartUpdate(term, false, onResult);
        }

        /// <summary>
        /// Without force, a term equal to the last one started is not searched again.
        /// </summary>
        public void StartUpdate(string term, bool force, Action<IEnumerable<T>> onResult)
        {
            CancellationToken token;
            lock (_lock)
            {
                // A repeated term is skipped only while a search is still registered. After
                // CancelAllUpdates _cancellation is null, so the same term runs again.
                if (!force && _cancellation != null && term == _lastTerm)
                    return;
                CancelAllUpdates();
                _lastTerm = term;
                _cancellation = new CancellationTokenSource();
                token = _cancellation.Token;
            }
            // Example: "Foo  Bar" gives the tokens "foo" and "bar". A null or blank term gives an
            // empty array, which is passed to _matches as it is.
            var tokens = (term ?? string.Empty).ToLower().Split(Separators, StringSplitOptions.RemoveEmptyEntries);
            Task.Run(() =>
            {
                // Once the token is cancelled, the predicate stops calling _matches and rejects
                // the remaining items; the partial array is then discarded.
                var result = _source().Where(item => !token.IsCancellationRequested && _matches(item, tokens)).ToArray();
                if (!token.IsCancellationRequested)
                    _dispatcher.RequestMainThreadAction(() =>
                    {
                        if (!token.IsCancellationRequested)
                            onResult(result);
                    });
            }, token);
        }

        public void CancelAllUpdates()
        {
            lock (_lock)
            {
                if (_cancellation != null)
                    _cancellation.Cancel();
                // Clearing the source makes the next StartUpdate treat any term as new.
                _cancellation = null;
            }
        }
    }
}
