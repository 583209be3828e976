/*
 * Reads tracks in short or full form: one by id, all, or only those with reports. It also lists a
 * track's hosts.
 */
using System.Collections.Generic;
using Events.Domain.Entities;

namespace Events.DAL
{
    public interface ITrackAccessor
    {
        TrackShortEntity FindShortWithId(int id);

        TrackEntity FindWithId(int id);

        List<TrackShortEntity> All();

        List<TrackEntity> AllFull();

        List<TrackShortEntity> AllWithReports();

        List<ContactEntity> HostsForTrackWithId(int id);
    }
}
