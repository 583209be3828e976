/*
 * Reads schedule events as short entities: all, filtered by location, speaker or track id, or
 * sorted by local start time. Find returns the full entity, looked up by id or from a short
 * entity. It also counts a track's events and checks whether an event id exists.
 */
using System.Collections.Generic;
using Cirrious.CrossCore;
using Events.DAL.Repository;
using Events.Domain.Entities;
using Events.Logging;

namespace Events.DAL
{
    public interface ISessionsAccessor
    {
        List<EventShortEntity> All();

        List<EventShortEntity> AllForLocation(int location);

        List<EventShortEntity> AllForSpeakerId(int speakerId);

        List<EventShortEntity> AllForTrackId(int trackId);

        EventEntity Find(int id);

        EventEntity Find(EventShortEntity shortEntity);

        int EventsCountForTrackId(int trackId);

        bool CheckExists(int eventId);

        List<EventShortEntity> AllSortedByLocalStartTime();
    }
}
