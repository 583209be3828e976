/*
 * Reads location entities in several ways: the full list, one by id, the first location linked to
 * an event, and the locations that session or track relations refer to. Simple lookups go through
 * the base class's session-scoped call. The used-locations query opens one unit of work that its
 * three repositories share, so the relation tables and the locations are read within it.
 */
using System.Collections.Generic;
using System.Linq;

using Events.Domain;
using Events.DAL.Repository;

using Events.IOC;
using Events.Domain.Entities;

namespace Events.DAL.Accessors
{
    [Implementation(Scope = Scope.Prototype)]
    sealed class LocationAccessor : GenericAbstractAccessor<LocationEntity>, ILocationAccessor
    {
        public LocationAccessor(IRepositoryFactory repositoryFactory)
            : base(repositoryFactory)
        {
        }

        public List<LocationEntity> All()
        {
            return InvokeInSessionScope(rep => rep.AllList);
        }

        public LocationEntity FindWithSession(BaseEventEntity entity)
        {
            // Returns null when the event has no linked locations. Otherwise it fetches only the
            // first linked location by id, so any further linked locations are ignored.
            return entity.LocationList.Any() ? InvokeInSessionScope(rep => rep.FindById(entity.LocationList.First().Id)) : null;
        }

        public IList<LocationEntity> GetAllUsedLocations()
        {
            //session locations:
            using (var unitOfWork = _repositoryFactory.NewUnitOfWork(true))
            using (var locationRep = _repositoryFactory.NewRepository<LocationEntity>(unitOfWork))
            using (var sessionLocationsRep = _repositoryFactory.NewRepository<SessionToLocationRelation>(unitOfWork))
            using (var tracksLocationsRep = _repositoryFactory.NewRepository<TrackToLocationRelation>(unitOfWork))
            {
                var selectedSessions = sessionLocationsRep.All.Select(s => s.LocationId).Distinct();
                var selectedTracks = tracksLocationsRep.All.Select(t => t.LocationId).Distinct();

                // Union already drops duplicates, so an id used by both a session and a track, say
                // 5, appears once.
                var resultId = selectedSessions.Union(selectedTracks).Distinct(); 

                // The inner join keeps only locations whose id is in the used set. ToList runs the
                // query before the repositories and unit of work are disposed.
                var result = locationRep.All.Join(
                    resultId,
                    location => location.Id,
                    inner => inner,
                    (location, inner) => location).ToList();

                return result;
            }
        }

        public List<LocationEntity> FindAllWithSession(BaseEventEntity entity)
        {
            using (var unitOfWork = _repositoryFactory.NewUnitOfWork(true))
            using (_repositoryFactory.NewRepository<LocationEntity>(unitOfWork))
            using (_repositoryFactory.NewRepository<SessionToLocationRelation>(unitOfWork))
            {
                // Returns the event's own location list, or null when that list is empty. The
                // repositories opened above are never queried.
                return entity.LocationList.Any() ? entity.LocationList : null;
            }
        }

        public LocationEntity GetById(int id)
        {
            return InvokeInSessionScope(rep => rep.FindById(id));
        }
    }
}
