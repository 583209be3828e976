/*
 * Loads tracks from repository storage and fills in their related locations and speakers. Each
 * method opens a non-transactional unit of work, creates repositories bound to it, and disposes
 * them before returning, so results are copied into lists inside the using scope. Relation tables
 * link the entities: track-to-location rows give location ids, and track-to-speaker rows give
 * speaker ids. Those ids are matched against the full location and contact lists. Track lists are
 * sorted by name.
 */
using Cirrious.CrossCore;
using Events.DAL.Repository;
using Events.Domain.Entities;
using Events.IOC;
using System.Collections.Generic;
using System.Linq;

namespace Events.DAL.Accessors
{
    [Implementation(Scope = Scope.Prototype)]
    internal sealed class TrackAccessor : ITrackAccessor
    {
        private readonly IRepositoryFactory _repositoryFactory;

        public TrackAccessor(IRepositoryFactory repositoryfactory)
        {
            _repositoryFactory = repositoryfactory;
        }

        /// <summary>
        /// This constructor resolves the repository factory from the Mvx container. It then saves a
        /// unit of work while a TrackEntity repository is open. The injected constructor skips this
        /// step.
        /// </summary>
        public TrackAccessor() : this(Mvx.Resolve<IRepositoryFactory>())
        {
            using (var unitOfWork = _repositoryFactory.NewUnitOfWork(runTransaction: false))
            {
                using (_repositoryFactory.NewRepository<TrackEntity>(unitOfWork))
                {
                    unitOfWork.Save();
                }
            }
        }

        public TrackShortEntity FindShortWithId(int id)
        {
            using (var unitOfWork = _repositoryFactory.NewUnitOfWork(runTransaction: false))
            using (var repUsers = _repositoryFactory.NewRepository<TrackShortEntity>(unitOfWork))
                return repUsers.FindById(id);
        }

        public TrackEntity FindWithId(int id)
        {
            using (var unitOfWork = _repositoryFactory.NewUnitOfWork(runTransaction: false))
            using (var repUsers = _repositoryFactory.NewRepository<TrackEntity>(unitOfWork))
                return repUsers.FindById(id);
        }

        public List<TrackShortEntity> All()
        {
            using (var unitOfWork = _repositoryFactory.NewUnitOfWork(runTransaction: false))
            using (var repTrackToLocation = _repositoryFactory.NewRepository<TrackToLocationRelation>(unitOfWork))
            using (var repLocations = _repositoryFactory.NewRepository<LocationEntity>(unitOfWork))
            using (var repTracks = _repositoryFactory.NewRepository<TrackShortEntity>(unitOfWork))
            {
                // ToList materializes the tracks so LocationList can be set on each one before the
                // repositories are disposed.
                var tracks = repTracks.All.OrderBy(track => track.Name).ToList();
                foreach (var track in tracks)
                {
                    // ToList materializes the relation rows, but the Select of location ids stays
                    // lazy and is re-run for each Contains check below. Both the relation table
                    // and the location list are read again for every track.
                    var locationIds = repTrackToLocation.All.Where(e => e.TrackId == track.Id).ToList().Select(r => r.LocationId);
                    // Locations keep the order of AllList, not of the relation rows. For example,
                    // a track linked to locations 9 then 7 gets 7 first if 7 comes first in
                    // AllList. Ids with no matching location are dropped.
                    var locations = repLocations.AllList.Where(e => locationIds.Contains(e.Id));
                    // Copying into a new list runs the lazy filter now, while the unit of work is
                    // still open.
                    track.LocationList = new List<LocationEntity>(locations);
                }
                return tracks;
            }
        }

        public List<TrackEntity> AllFull()
        {
            using (var unitOfWork = _repositoryFactory.NewUnitOfWork(runTransaction: false))
            using (var repTrackToLocation = _repositoryFactory.NewRepository<TrackToLocationRelation>(unitOfWork))
            using (var repLocations = _repositoryFactory.NewRepository<LocationEntity>(unitOfWork))
            using (var repContacts = _repositoryFactory.NewRepository<ContactEntity>(unitOfWork))
            using (var repTrackToSpeaker = _repositoryFactory.NewRepository<TrackToSpeakerRelation>(unitOfWork))
            using (var repTracks = _repositoryFactory.NewRepository<TrackEntity>(unitOfWork))
            {
                var tracks = repTracks.All.OrderBy(track => track.Name).ToList();
                foreach (var track in tracks)
                {
                    var locationIds = repTrackToLocation.All.Where(e => e.TrackId == track.Id).ToList().Select(r => r.LocationId);
                    var locations = repLocations.AllList.Where(e => locationIds.Contains(e.Id));
                    track.LocationList = new List<LocationEntity>(locations);
                    // Speakers are found the same way as locations, through the track-to-speaker
                    // relation and the full contact list.
                    var speakersIDs = repTrackToSpeaker.All.Where(e => e.TrackId == track.Id).ToList().Select(r => r.SpeakerId);
                    var speakers = repContacts.AllList.Where(e => speakersIDs.Contains(e.Id));
                    track.SpeakersList = new List<ContactEntity>(speakers);
                }
                return tracks;
            }
        }

        public List<TrackShortEntity> AllWithReports()
        {
            using (var unitOfWork = _repositoryFactory.NewUnitOfWork(runTransaction: false))
            using (var repTracks = _repositoryFactory.NewRepository<TrackShortEntity>(unitOfWork))
            {
                // Keeps only tracks whose session count from ISessionsAccessor is above zero, then
                // sorts by name. The accessor is resolved from the container once for each track
                // tested.
                return repTracks.All.Where(e => Mvx.Resolve<ISessionsAccessor>().EventsCountForTrackId(e.Id) > 0).OrderBy(track => track.Name).ToList();
            }
        }

        public List<ContactEntity> HostsForTrackWithId(int id)
        {
            using (var unitOfWork = _repositoryFactory.NewUnitOfWork(runTransaction: false))
            using (_repositoryFactory.NewRepository<EventShortEntity>(unitOfWork))
            using (var repContacts = _repositoryFactory.NewRepository<ContactEntity>(unitOfWork))
            using (var repTrackToSpeaker = _repositoryFactory.NewRepository<TrackToSpeakerRelation>(unitOfWork))
            {
                // Returns an empty list when no relation row names this track id. Speaker ids with
                // no matching contact are skipped.
                var speakersIDs = repTrackToSpeaker.All.Where(t => t.TrackId == id).ToList().Select(r => r.SpeakerId);
                var speakers = repContacts.AllList.Where(e => speakersIDs.Contains(e.Id));
                return new List<ContactEntity>(speakers);
            }
        }
    }
}
