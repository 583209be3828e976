/*
 * Caches question lists by event id. A list can be added, read as a read-only view, removed, or
 * tested for presence. PerformAction passes the cached questions to a delegate typed as a List.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Events.Domain.Entities;

namespace Events.Services
{
    public delegate void CachedQuestionsAction(List<EventQuestion> cached);

    public interface IEventQuestionsCache
    {
        void AddQuestionsToCache(int eventId, List<EventQuestion> value);

        ReadOnlyCollection<EventQuestion> GetQuestionsFromCache(int eventId);

        void Remove(int eventId);

        bool Contains(int eventId);

        void PerformAction(int eventId, CachedQuestionsAction action);
    }
}
