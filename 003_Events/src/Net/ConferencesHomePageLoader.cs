/*
 * Loads the conference home page sections and keeps the latest set in a cache shared by all loader
 * instances. FetchAsync awaits the DAO and stores each conference description through the
 * accessor. It then rebuilds the cache as section items with one view model per conference and
 * returns a copy. GetCached can be called at any time and returns an empty collection before the
 * first fetch. Each instance owns a cancellation source, which Cancel triggers and Dispose
 * releases.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Network.Rest;
using Events.Data.DTO;
using Events.Extensions;
using Events.Services;
using Events.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Events.DAL.Accessors.Interface;
using Events.ViewModels;

namespace Events.Net
{
    internal sealed class ConferencesHomePageLoader : IDisposable
    {
        private readonly IConferencesHomePageDAO _homePageDao;
        private readonly IConferenceAccessor _accessor;
        private bool _disposed = false;

        public ConferencesHomePageLoader(IConferencesHomePageDAO homePageDao, IConferenceAccessor accessor)
        {
            _homePageDao = homePageDao;
            _accessor = accessor;
        }

        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();

        /// <summary>
        /// The cache is static, so every instance reads and replaces the same list, and all access
        /// to it goes through a lock on this list.
        /// </summary>
        private static readonly LinkedList<ConferenceSectionItem> _simpleCache = new LinkedList<ConferenceSectionItem>();

        public ICollection<ConferenceSectionItem> GetCached()
        {
            ICollection<ConferenceSectionItem> result = null;

            lock (_simpleCache)
            {
                // The copy is made under the lock so callers can enumerate it freely while a fetch
                // clears and refills the shared cache.
                result = new LinkedList<ConferenceSectionItem>(_simpleCache);
            }

            return result;
        }

        public async Task<ICollection<ConferenceSectionItem>> FetchAsync()
        {
            var cancellation = _cancellation.Token;

            var result = await _homePageDao.FetchConferencesHomePageAsync(cancellation);

            lock( _simpleCache )
            {
                // Clearing and rebuilding happen inside one lock, so a concurrent GetCached sees
                // either the old set or the new one, never a partial list.
                _simpleCache.Clear ();

                var events = result.Result.SelectMany (section => section.Events);
                foreach (var ev in events) {
                    _accessor.PutConferenceDescription (ev, false);
                }

                foreach (var section in result.Result)
                {
                    _simpleCache.AddLast(new ConferenceSectionItem(section.Section, section.Events.Select(ev => new ConferenceViewModel(ev))));
                }
            }

            // The result is copied in a separate lock, so if another fetch finishes in between, it
            // may already hold that newer content.
            var value = GetCached();
            return value;
        }

        public void Cancel()
        {
            _cancellation.Cancel();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls harmless, and the finalizer path leaves the
        /// managed token source untouched.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                _cancellation.Dispose();
            }

            _disposed = true;
        }

        ~ConferencesHomePageLoader()
        {
            Dispose(false);
        }
    }
}
