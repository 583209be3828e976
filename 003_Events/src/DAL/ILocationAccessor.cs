/*
 * Reads locations: all of them, one by id, only those in use, or the one or all linked to an
 * event.
 */
using System.Collections.Generic;
using Events.Domain.Entities;

namespace Events.DAL
{
    public interface ILocationAccessor
    {
        List<LocationEntity> All();

        LocationEntity FindWithSession(BaseEventEntity entity);

        List<LocationEntity> FindAllWithSession(BaseEventEntity entity);

        LocationEntity GetById(int id);

        IList<LocationEntity> GetAllUsedLocations();
    }
}
