/*
 * Reads conference sessions as event entities and fills in their related data: speakers, locations
 * and track for lists, plus favorite flag and attachments for a single lookup. Each query method
 * opens its own transactional unit of work, builds the repositories it needs on it, and disposes
 * them all when it returns. Speakers and locations are reached through link rows: the ids linked
 * to a session are collected first, then the full contact or location list is filtered by those
 * ids. The list methods differ mainly in which events they select, how they order them and whether
 * filler events are dropped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using Events.IOC;
using Events.Data.Domain;
using Events.Domain.Entities;
using System.Linq.Expressions;
using Events.Logging;

namespace Events.DAL.Accessors
{
	/// <summary>
	/// Registered with the IOC container under prototype scope.
	/// </summary>
	[Implementation(Scope = Scope.Prototype)]
    public class SessionAccessor : ISessionsAccessor
    {
        /// <summary>
        /// Used only by Find(int), to read the favorites kept for the current conference.
        /// </summary>
        readonly IConferenceManager _conferenceManager;
		/// <summary>
		/// Creates the unit of work and every repository; repositories are always built on the unit
		/// of work opened in the same method.
		/// </summary>
		private readonly Repository.IRepositoryFactory _repositoryFactory;
		/// <summary>
		/// Receives stack traces from the two methods that catch exceptions, and a debug line from
		/// AllForSpeakerId.
		/// </summary>
		private readonly ILogger _logger;

		public SessionAccessor ( IConferenceManager conferenceManager, Repository.IRepositoryFactory repoositoryFactory,
			ILogger logger)
        {
            _conferenceManager = conferenceManager;
			_repositoryFactory = repoositoryFactory;
			_logger = logger;
        }

        /// <summary>
        /// Returns every event with speakers, locations, track and track name filled in; any
        /// exception is logged and turns into an empty list rather than propagating.
        /// </summary>
        public List<Events.Domain.Entities.EventShortEntity> All()
        {
			// All six repositories below share this unit of work, so every read in the method runs
			// in the same transaction.
			using (var unitOfWork = _repositoryFactory.NewUnitOfWork (runTransaction: true))
			{
				using (var eventRelation = _repositoryFactory.NewRepository<EventShortEntity>(unitOfWork))
				{
				using (var sessionRelation = _repositoryFactory.NewRepository<SessionToSpeakerRelation>(unitOfWork))
				{
				using (var localtionRelation = _repositoryFactory.NewRepository<LocationEntity>(unitOfWork))
				{
				using (var sessionToLocationRelation = _repositoryFactory.NewRepository<SessionToLocationRelation>(unitOfWork))
				{
				using (var contactRelation = _repositoryFactory.NewRepository<ContactEntity>(unitOfWork))
				{
				using (var trackRelation = _repositoryFactory.NewRepository<TrackShortEntity>(unitOfWork))
				{
					try {
	                List<Events.Domain.Entities.EventShortEntity> events = eventRelation.AllList;

	                foreach (var entity in events)
	                {
						// Link rows are materialized before projecting to speaker ids; for session
						// 7 with link rows (7,3) and (7,5), speakersIDs yields 3 and 5.
						var speakersIDs = (from e in sessionRelation.All where e.SessionId == entity.Id select e)
										   .ToList ()
										   .Select (r => r.SpeakerId);

						var contactList = from e in contactRelation.AllList where speakersIDs.Contains (e.Id) select e;
						// Building a new list runs the contact query now, while the repositories
						// are still open, rather than when the caller enumerates it.
						entity.SpeakersList = new List<ContactEntity> (contactList);

						var locationIds = (from e in sessionToLocationRelation.All where e.SessionId == entity.Id select e)
										.ToList ()
										.Select (r => r.LocationId);

						var locationList = from e in localtionRelation.AllList where locationIds.Contains (e.Id) select e;
						entity.LocationList = new List<LocationEntity> (locationList);

						// TrackStr is only set when the track id resolves; otherwise it keeps
						// whatever value the entity already had.
						entity.TrackShort = trackRelation.FindById (entity.pTrackId);
						if (entity.TrackShort != null) {
							entity.TrackStr = entity.TrackShort.Name;
						}
	                }

	                return events;
					} catch (Exception ex) {                
						_logger.Error ("e: " + ex.StackTrace);
					}
					// Reached only when the try block threw.
					return new List<EventShortEntity> ();
				//using
				}
				//using
				}
				//using
				}
				//using
				}	
				//using
				}	
				//using
				}
			}
        }

        /// <summary>
        /// Selects events whose LocationList contains the given location id, using LocationList as
        /// the event repository returns it; this method does not rebuild locations from the link
        /// rows and sets neither TrackStr nor catches exceptions.
        /// </summary>
        public List<Events.Domain.Entities.EventShortEntity> AllForLocation(int location)
        {
			using (var unitOfWork = _repositoryFactory.NewUnitOfWork (runTransaction: true))
			{
			using (var eventRelation = _repositoryFactory.NewRepository<EventShortEntity>(unitOfWork))
			{
			using (var sessionRelation = _repositoryFactory.NewRepository<SessionToSpeakerRelation>(unitOfWork))
			{
			using (var contactRelation = _repositoryFactory.NewRepository<ContactEntity>(unitOfWork))
			{
			using (var trackRelation = _repositoryFactory.NewRepository<TrackShortEntity>(unitOfWork))
			{
				// Materialized so the loop below can modify the same objects that are returned.
				var events = (eventRelation.All.Where(s => s.LocationList.Any (l => l.Id == location))).ToList();

                foreach (var entity in events)
                {
					var speakersIDs = (from e in sessionRelation.All where e.SessionId == entity.Id select e)
									   .ToList ()
									   .Select (r => r.SpeakerId);

					var contactList = from e in contactRelation.AllList where speakersIDs.Contains (e.Id) select e;
					entity.SpeakersList = new List<ContactEntity> (contactList);

					entity.TrackShort = trackRelation.FindById (entity.pTrackId);
                }

                return events;

			//using
			}
			//using
			}
			//using
			}
			//using
			}
			}	
        }

        /// <summary>
        /// Finds every session the speaker is linked to, then loads those events with their full
        /// speaker list and track.
        /// </summary>
        public List<Events.Domain.Entities.EventShortEntity> AllForSpeakerId(int speakerId)
        {
			using (var unitOfWork = _repositoryFactory.NewUnitOfWork (runTransaction: true))
			{
			using (var eventRelation = _repositoryFactory.NewRepository<EventShortEntity>(unitOfWork))
			{
			using (var sessionRelation = _repositoryFactory.NewRepository<SessionToSpeakerRelation>(unitOfWork))
			{
			using (var contactRelation = _repositoryFactory.NewRepository<ContactEntity>(unitOfWork))
			{
			using (var trackRelation = _repositoryFactory.NewRepository<TrackShortEntity>(unitOfWork))
			{
				// For speaker 3 linked to sessions 7 and 9, sessionsIds yields 7 and 9, and the
				// events with those ids are selected.
				var sessionsIds = (from e in sessionRelation.All where e.SpeakerId == speakerId select e)
									   .ToList ()
									   .Select (r => r.SessionId);

				var events = (eventRelation.All.Where (s => sessionsIds.Contains (s.Id))).ToList();

                foreach (var entity in events)
                {
					// Repeats the link lookup per session, so co-speakers are included alongside
					// the requested speaker.
					var speakersIDs = (from e in sessionRelation.All where e.SessionId == entity.Id select e)
									   .ToList ()
									   .Select (r => r.SpeakerId);

					var contactList = from e in contactRelation.AllList where speakersIDs.Contains (e.Id) select e;
					entity.SpeakersList = new List<ContactEntity> (contactList);

					entity.TrackShort = trackRelation.FindById (entity.pTrackId);
                    // Logs the track id next to the resolved track so a failed lookup shows up as
                    // a null track.
                    _logger.Debug("AllForSpeakerId trackid: {0} track: {1}", entity.pTrackId, entity.TrackShort);

                }

                return events;
			//using
			}
			//using
			}
			//using
			}
			//using
			}
			}
        }

        /// <summary>
        /// Returns the events on one track with speakers and track filled in, excluding filler
        /// events.
        /// </summary>
        public List<Events.Domain.Entities.EventShortEntity> AllForTrackId(int trackId)
        {
			using (var unitOfWork = _repositoryFactory.NewUnitOfWork (runTransaction: true))
			{
			using (var eventRelation = _repositoryFactory.NewRepository<EventShortEntity>(unitOfWork))
			{
			using (var sessionRelation = _repositoryFactory.NewRepository<SessionToSpeakerRelation>(unitOfWork))
			{
			using (var contactRelation = _repositoryFactory.NewRepository<ContactEntity>(unitOfWork))
			{
			using (var trackRelation = _repositoryFactory.NewRepository<TrackShortEntity>(unitOfWork))
			{
				var events = (from e in eventRelation.All where e.pTrackId == trackId select e).ToList ();

                foreach (var entity in events)
                {
					var speakersIDs = (from e in sessionRelation.All where e.SessionId == entity.Id select e)
									   .ToList ()
									   .Select (r => r.SpeakerId);

					var contactList = from e in contactRelation.AllList where speakersIDs.Contains (e.Id) select e;
					entity.SpeakersList = new List<ContactEntity> (contactList);

					entity.TrackShort = trackRelation.FindById (entity.pTrackId);
                }

                // Filtering happens after enrichment, so filler events are loaded too and then
                // dropped; a track with three events, one of them FillerEvent, returns two.
                events = events.Where (e => e.Style != EventStyle.FillerEvent).ToList();
                return events;

			//using
			}
			//using
			}
			//using
			}
			//using
			}
			}
        }

        /// <summary>
        /// Counts a track's events with the same filler exclusion as AllForTrackId; with three
        /// events, one a filler, the result is 2.
        /// </summary>
        public int EventsCountForTrackId(int trackId)
        {
			using (var unitOfWork = _repositoryFactory.NewUnitOfWork (runTransaction: true))
			{
			using (var eventRelation = _repositoryFactory.NewRepository<EventShortEntity>(unitOfWork))
			{
			using (var trackRelation = _repositoryFactory.NewRepository<TrackShortEntity>(unitOfWork))
			{
				var events = (from e in eventRelation.All where e.pTrackId == trackId select e).ToList ();

	            foreach (var entity in events)
	            {
					entity.TrackShort = trackRelation.FindById (entity.pTrackId);
	            }
	            // The count depends only on Style.
	            int eventsCount = events.Where (e => e.Style != EventStyle.FillerEvent).Count ();

	            return eventsCount;
			//using
			}
			//using
			}
			}
        }

        /// <summary>
        /// Loads one full event by id with speakers, track, track name, favorite flag, locations
        /// and attachments, using eight repositories on one unit of work.
        /// </summary>
        public EventEntity Find(int id)
        {
			using (var unitOfWork = _repositoryFactory.NewUnitOfWork (runTransaction: true))
			{
			using (var eventRelation = _repositoryFactory.NewRepository<EventEntity>(unitOfWork))
			{
			using (var sessionRelation = _repositoryFactory.NewRepository<SessionToSpeakerRelation>(unitOfWork))
			{
			using (var contactRelation = _repositoryFactory.NewRepository<ContactEntity>(unitOfWork))
			{
			using (var locationRelation = _repositoryFactory.NewRepository<LocationEntity>(unitOfWork))
			{
			using (var sessionToLocationRelation = _repositoryFactory.NewRepository<SessionToLocationRelation>(unitOfWork))
			{
			using (var trackRelation = _repositoryFactory.NewRepository<TrackShortEntity>(unitOfWork))
			{
			using (var attachments = _repositoryFactory.NewRepository<AttachmentEntity>(unitOfWork))
			{
				var event_ = eventRelation.FindById (id);

				var speakersIDs = (from e in sessionRelation.All where e.SessionId == event_.Id select e)
									   .ToList ()
									   .Select (r => r.SpeakerId);

				var contactList = from e in contactRelation.AllList where speakersIDs.Contains (e.Id) select e;
				event_.TrackShort = trackRelation.FindById (event_.pTrackId);
				event_.SpeakersList = new List<ContactEntity> (contactList);
				// Favorite is true when the current conference's id storage holds this event id
				// under the favorite key.
				event_.Favorite = _conferenceManager.CurrentConference.IdStorage.ContainsIdForKey (event_.Id, IdStorageKeys.FavoriteKey);

				var locationIds = (from e in sessionToLocationRelation.All where e.SessionId == event_.Id select e)
									   .ToList ()
									   .Select (r => r.LocationId);

				var locationList = from e in locationRelation.AllList where locationIds.Contains (e.Id) select e;
				event_.LocationList = new List<LocationEntity> (locationList);

				if (event_.TrackShort != null) {
					event_.TrackStr = event_.TrackShort.Name;
				}

				// Attachments are matched on SessionId against the requested id.
				event_.Attachments = (from x in attachments.AllList where x.SessionId == id select x).ToList();


				return event_;
			//using
			}
			//using
			}
			//using
			}
			//using
			}
			//using
			}
			//using
			}
			//using
			}
			//using
			}
        }

        /// <summary>
        /// Upgrades a short entity to the full one by reloading it by id in a new unit of work.
        /// </summary>
        public EventEntity Find(EventShortEntity shortEntity)
        {
            return Find(shortEntity.Id);
        }

        /// <summary>
        /// True when the repository finds an event with this id, false when FindById returns null.
        /// </summary>
        public bool CheckExists(int eventId)
        {
			using (var unitOfWork = _repositoryFactory.NewUnitOfWork (runTransaction: true))
			{
			using (var eventRelation = _repositoryFactory.NewRepository<EventEntity>(unitOfWork))
			{
				var event_ = eventRelation.FindById (eventId);
				return event_ != null;
			//using
			}
			}
        }

        /// <summary>
        /// Same enrichment as All, but the events are ordered by StartTimeUtc ascending and each
        /// event also receives its raw speaker id list.
        /// </summary>
        public List<Events.Domain.Entities.EventShortEntity> AllSortedByLocalStartTime()
        {
			using (var unitOfWork = _repositoryFactory.NewUnitOfWork (runTransaction: true))
			{
			using (var eventRelation = _repositoryFactory.NewRepository<EventShortEntity>(unitOfWork))
			{
			using (var sessionRelation = _repositoryFactory.NewRepository<SessionToSpeakerRelation>(unitOfWork))
			{
			using (var locationRelation = _repositoryFactory.NewRepository<LocationEntity>(unitOfWork))
			{
			using (var sessionToLocationRelation = _repositoryFactory.NewRepository<SessionToLocationRelation>(unitOfWork))
			{
			using (var contactRelation = _repositoryFactory.NewRepository<ContactEntity>(unitOfWork))
			{
			using (var trackRelation = _repositoryFactory.NewRepository<TrackShortEntity>(unitOfWork))
			{
				try
				{
					// Ordering is applied in the repository query before materializing, so the
					// loop and the result keep this order.
					List<Events.Domain.Entities.EventShortEntity> events = eventRelation.All.OrderBy(e => e.StartTimeUtc).ToList();

                foreach (var entity in events)
                {
                    // Ended with ToList so the ids form a concrete list that can be stored on the
                    // entity as SpeakersId.
                    var speakersIDs = sessionRelation.All.Where(e => e.SessionId == entity.Id).ToList().Select(r => r.SpeakerId).ToList();

                    // Materialized here so the contact filter runs once per session instead of on
                    // each enumeration.
                    var contactList  = contactRelation.AllList.Where(e => speakersIDs.Contains(e.Id)).ToList();

						entity.SpeakersId = speakersIDs;
                    entity.SpeakersList  = new List<ContactEntity>(contactList);

                    // For session 7 with link rows (7,2) and (7,4), locationIds yields 2 and 4.
                    var locationIds = sessionToLocationRelation.All.Where(e => e.SessionId == entity.Id).ToList().Select(r => r.LocationId);

                    var locationList  = from e in locationRelation.AllList where locationIds.Contains (e.Id) select e;
                    entity.LocationList  = new List<LocationEntity>(locationList);

                    // A track id that does not resolve leaves TrackShort null, and TrackStr is
                    // then left untouched.
                    entity.TrackShort = trackRelation.FindById(entity.pTrackId);

                    if (entity.TrackShort != null)
                    {
                        entity.TrackStr = entity.TrackShort.Name;
                    }
                }

                return events;
				}
				catch (Exception ex) 
				{                
					_logger.Error ("e: " + ex.StackTrace);
				}
				// Reached only when the try block threw; the error was logged above.
				return new List<Events.Domain.Entities.EventShortEntity> ();
			//using
			}
			//using
			}
			//using
			}
			//using
			}
			//using
			}
			//using
			}
			}
        }
    }

}
