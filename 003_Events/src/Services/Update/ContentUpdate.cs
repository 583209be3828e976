/*
 * Turns a downloaded content JSON into an update that writes sessions, speakers, tracks, locations
 * and their links into the local store, and lists the images to download. Apply first gathers
 * standalone and track-owned sessions into one list, merges the entities, then derives the
 * relation rows from ids carried on sessions and tracks and merges those. Speakers go through a
 * private merger that replaces stored speakers instead of the factory's generic merger. The update
 * can be built from text via FromJsonString and is usable only when parsing gave content.
 */
using Events.DAL.Merger;
using Events.DAL.Repository;
using Events.DAL.Accessors.Interface;
using Events.Data.Domain;
using Events.Domain;
using Events.Domain.Entities;
using Events.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Events.Services.Update.Behavior;

namespace Events.Services.Update
{
    [Update("UpdatedContent.json")]
    internal sealed class ContentUpdate : IUpdate
    {
        private readonly ILogger _logger;
        private readonly UpdatedContent _content;


        ContentUpdate (UpdatedContent content, ILogger logger)
        {
            _content = content;
            _logger = logger;
        }


        public void Apply (IUnitOfWork session)
        {
            _logger.Info ("Apply");
            
            // The merger factory is resolved from the Mvx container at apply time.
            var mergerFactory = Mvx.Resolve<IMergerFactory> ();

            //include tracks sessions into the list of all sessions
            var sessionsRelation = (_content.Tracks ?? new List<TrackEntity> ()).SelectMany (track => {
                // A track with no Sessions list contributes nothing.
                var sessions = track.Sessions ?? new List<EventEntity> ();
                foreach (var s in sessions) {
                    s.NullableTrackId = track.Id;
                }
                return sessions;
            });

            // When Sessions is not null, AddRange appends into that same list, so
            // _content.Sessions also ends up holding the track sessions; ToList then takes a
            // separate copy.
            var allSessionsList = _content.Sessions ?? new List<EventEntity> ();
            allSessionsList.AddRange (sessionsRelation);
            allSessionsList = allSessionsList.ToList<EventEntity>();

            // A speaker is kept if either name is set, so one with only a last name survives.
            _content.Speakers = _content.Speakers.Where(sp=>sp.LastName!=null || sp.FirstName!=null).ToList();
            // Entities are merged before the relation rows that refer to them by id.
            mergerFactory.NewMerger<EventEntity>().Merge(session, allSessionsList);
            new SpeakerMerger().Merge(session, _content.Speakers);
            mergerFactory.NewMerger<TrackEntity>().Merge(session, _content.Tracks);
            mergerFactory.NewMerger<LocationEntity>().Merge(session, _content.Locations);

            //update relations sessions/speakers
            var sessionToSpeakerRelationsList = allSessionsList.SelectMany (e => { 
                if (e.SpeakersId != null) {
                    return e.SpeakersId.Select(speakerId => new SessionToSpeakerRelation{
                        SessionId = e.Id, 
                        SpeakerId = speakerId}
                    );
                } else {
                    return new List<SessionToSpeakerRelation>();
                }
            }).ToList ();

            //update relation sessions/locations
            var sessionToLocationRelationsList = allSessionsList.SelectMany (e => { 
                if (e.LocationIds != null) {
                    return e.LocationIds.Select(locationId => new SessionToLocationRelation{
                        SessionId = e.Id, 
                        LocationId = locationId}
                    );
                } else {
                    return new List<SessionToLocationRelation>();
                }
            }).ToList ();

            //update relation sessions/attachments
            var sessionToAttachmentRelationsList = allSessionsList.SelectMany (e => { 
                if (e.Attachments != null) {
                    return e.Attachments;
                } else {
                    return new List<AttachmentEntity>();
                }
            }).ToList ();

            mergerFactory.NewMerger<SessionToSpeakerRelation> ().Merge (session, sessionToSpeakerRelationsList);
            mergerFactory.NewMerger<SessionToLocationRelation> ().Merge (session, sessionToLocationRelationsList);
            mergerFactory.NewMerger<AttachmentEntity> ().Merge (session, sessionToAttachmentRelationsList);


            // update relation tracks/locations
            var trackToLocationRelationsList = _content.Tracks !=null && _content.Tracks.Any()
                ? _content.Tracks.SelectMany(e => { 
                    if (e.LocationIds != null) {
                        return e.LocationIds.Select(locationId => new TrackToLocationRelation{
                            TrackId = e.Id, 
                            LocationId = locationId }
                        );
                    } else {
                        return new List<TrackToLocationRelation>();
                    }
                }).ToList ()
                : new List<TrackToLocationRelation>();


            // update relation tracks/speakers
            var trackToSpeakerRelationsList = _content.Tracks != null && _content.Tracks.Any()
                ? _content.Tracks.SelectMany(e => { 
                    // A track's Hosts are speaker ids, stored as track-to-speaker rows.
                    if (e.Hosts != null) {
                        return e.Hosts.Select(hostId => new TrackToSpeakerRelation{
                            TrackId = e.Id, 
                            SpeakerId = hostId}
                        );
                    } else {
                        return new List<TrackToSpeakerRelation>();
                    }
                }).ToList ()
                : new List<TrackToSpeakerRelation>();


            mergerFactory.NewMerger<TrackToLocationRelation> ().Merge (session, trackToLocationRelationsList);
            mergerFactory.NewMerger<TrackToSpeakerRelation> ().Merge (session, trackToSpeakerRelationsList);
        }


        /// <summary>
        /// Replaces the stored speaker set: every contact with the Speaker role is deleted, then
        /// each incoming contact is stored as a Speaker, so contacts with other roles stay
        /// untouched.
        /// </summary>
        sealed class SpeakerMerger : IMerger<ContactEntity>
        {
            private readonly ILogger _logger;
            public SpeakerMerger() {
                _logger = LoggerFactory.Create<SpeakerMerger>();
            }
            
            public void Merge(IUnitOfWork session, IList<ContactEntity> data)
            {
                _logger.Warning("Merge. Type: {0} data.count:{1}",  typeof(ContactEntity),  (data == null) ? 0 : data.Count);
                // The repository is disposed when the using block ends, after all deletes and
                // adds.
                using ( var repository = Mvx.Resolve<IRepositoryFactory>().NewRepository<ContactEntity> (session) ) {
                    // first delete all Speakers with role 'speaker'
                    var contacts = repository.All
                        .Where(c => c.Role == ContactShortEntity.ContactRole.Speaker)
                            .ToList();
                    foreach (var contact in contacts) {
                        repository.Delete(contact);
                    }
                    // ..second 
                    if (data != null) {
                        // delete stored contacts with role 'guest' that come as new Speakers
                        foreach (var item in data) {
                            // A stored Guest with the same id is removed before the speaker is
                            // added, so that contact ends up once, as a Speaker; a stored contact
                            // with any other role is not deleted before the Add.
                            var contact = repository.FindById(item.Id);
                            if (contact != null && contact.Role == ContactShortEntity.ContactRole.Guest) {
                                repository.Delete(contact);
                            }
                            // enforce speaker role
                            item.Role = ContactShortEntity.ContactRole.Speaker;
                            // ..and merge speakers with role 'speaker'
                            repository.Add(item);
                        }
                    }
                }
            }
            /// <summary>
            /// Asynchronous version of IMerger.Merge
            /// </summary>
            public Task<bool> MergeAsync(IUnitOfWork session, List<ContactEntity> data)
            {
                // Runs the synchronous Merge on a task-pool task and reports true once it
                // finishes; an exception from Merge faults the task.
                return Task.Factory.StartNew(() =>
                {
                    Merge(session, data);
                    return true;
                });
            }
        }

        [UpdateFromTxtFactoryMethod]
        public static ContentUpdate FromJsonString(string json)
        {
            return new ContentUpdate(UpdatedContent.FromString(json), LoggerFactory.Create<ContentUpdate>());
        }


        public bool CanUpdate
        {
            // The update is usable only when parsing produced content.
            get { return _content != null; }
        }


        public ResourceLoader GetResourceLoader (ConferenceContext context)
        {
            var loader = new ResourceLoader (context);
            // Each speaker and session gives two downloads, a thumbnail and a full image, each
            // kept under its own file name in the conference folder.
            loader.AddResourceTask (_content.Speakers.Select(s=>s.Thumbnail), 1);
            loader.AddResourceTask (_content.Speakers.Select(s=>s.Image), 1);
            loader.AddResourceTask (_content.Sessions.Select(s=>s.ThumbnailFile), 1);
            loader.AddResourceTask (_content.Sessions.Select(s=>s.ImageFile), 1);
            return loader;
        }
    }
}
