/*
 * Each test opens its own new conference, since xUnit builds a new DataTests per fact, and only
 * then resolves the repository factory from Mvx. Merge writes rows through a transactional unit of
 * work. AllFromRepository reads them back through a repository and its identity map. IdsInDatabase
 * opens a separate SQLite connection that bypasses both, so a test can compare what the
 * repositories serve with what the file really holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;
using Events.Conference;
using Events.DAL;
using Events.DAL.Accessors.Interface;
using Events.DAL.Merger;
using Events.DAL.Repository;
using Events.Domain.Entities;
using Events.Services;
using Events.Services.Update;
using Events.Utils;
using Xunit;

namespace Events.Tests.Core
{
    /// <summary>
    /// The conference database on a temporary file, through the core's own connection provider,
    /// unit of work, repositories, mergers and accessors.
    /// </summary>
    public class DataTests
    {
        private readonly IConference _conference;
        private readonly IRepositoryFactory _repositories;

        public DataTests()
        {
            _conference = TestApp.OpenNewConference();
            _repositories = Mvx.Resolve<IRepositoryFactory>();
        }

        /// <summary>
        /// Rows are kept only through Save; the first test shows that a merge makes the table equal
        /// to the rows given rather than adding to it.
        /// </summary>
        private void Merge<T>(params T[] rows) where T : Entity, new()
        {
            using (var session = _repositories.NewUnitOfWork(true))
            {
                Mvx.Resolve<IMergerFactory>().NewMerger<T>().Merge(session, rows);
                session.Save();
            }
        }

        /// <summary>
        /// Read outside a transaction and ordered by Id so sequences compare; the entities may come
        /// from the identity map rather than the file.
        /// </summary>
        private List<T> AllFromRepository<T>() where T : Entity, new()
        {
            using (var session = _repositories.NewUnitOfWork(runTransaction: false))
            using (var repository = _repositories.NewRepository<T>(session))
                return repository.All.OrderBy(e => e.Id).ToList();
        }

        /// <summary>
        /// A fresh connection to the conference's own file, reading past units of work and the
        /// identity map.
        /// </summary>
        private List<int> IdsInDatabase<T>() where T : Entity, new()
        {
            using (var connection = Mvx.Resolve<ISQLiteConnectionProvider>().Create(_conference.Context))
                return connection.Table<T>().ToList().Select(e => e.Id).OrderBy(id => id).ToList();
        }

        [Fact]
        public void MergeReplacesTheTableAndTheIdentityMapServesItUntilAnUpdateIsApplied()
        {
            // Merging {3} after {1, 2} leaves only 3 in the table.
            Merge(new LocationEntity { Id = 1, Name = "Hall" }, new LocationEntity { Id = 2, Name = "Room" });
            Merge(new LocationEntity { Id = 3, Name = "Foyer" });
            Assert.Equal(new[] { 3 }, IdsInDatabase<LocationEntity>());

            var first = AllFromRepository<LocationEntity>().Single();
            // A row inserted behind the repositories' back is not seen: the repository still
            // returns the cached location, the very same instance.
            using (var connection = Mvx.Resolve<ISQLiteConnectionProvider>().Create(_conference.Context))
                connection.Insert(new LocationEntity { Id = 4, Name = "Terrace" });
            Assert.Same(first, AllFromRepository<LocationEntity>().Single());

            // After UpdateApplied is posted, the next read sees both 3 and 4.
            Mvx.Resolve<NotificationCenter>().PostNotification(this, StandartNotificationsList.UpdateApplied);
            Assert.Equal(new[] { 3, 4 }, AllFromRepository<LocationEntity>().Select(l => l.Id));
        }

        [Fact]
        public void WorkIsKeptOnlyWhenItsTransactionIsSaved()
        {
            // The unit of work is disposed without Save, so the merge of id 5 leaves nothing in
            // the table.
            using (var session = _repositories.NewUnitOfWork(true))
                Mvx.Resolve<IMergerFactory>().NewMerger<LocationEntity>().Merge(session, new[] { new LocationEntity { Id = 5 } });
            Assert.Empty(IdsInDatabase<LocationEntity>());

            // A unit of work opened without a transaction refuses Save with
            // InvalidOperationException.
            using (var readOnly = _repositories.NewUnitOfWork(runTransaction: false))
                Assert.Throws<InvalidOperationException>(() => readOnly.Save());
        }

        [Fact]
        public void ContentWithoutTracksStoresItsSessions()
        {
            using (var session = _repositories.NewUnitOfWork(true))
            {
                // The JSON has Sessions and Speakers but no Tracks; applying it still stores
                // session 5 as an EventEntity.
                ContentUpdate.FromJsonString("{\"Sessions\":[{\"id\":5,\"Title\":\"Keynote\"}],\"Speakers\":[]}").Apply(session);
                session.Save();
            }
            Assert.Equal(new[] { 5 }, IdsInDatabase<EventEntity>());
        }

        [Fact]
        public void SpeakersAreTheContactsInTheSpeakerRoleWithTheirMeetings()
        {
            // Contacts 1 and 3 are speakers and 2 is a guest; meeting 9 invites contact 3.
            Merge(new ContactEntity { Id = 1, LastName = "B", Role = ContactShortEntity.ContactRole.Speaker },
                  new ContactEntity { Id = 2, LastName = "A", Role = ContactShortEntity.ContactRole.Guest },
                  new ContactEntity { Id = 3, LastName = "C", Role = ContactShortEntity.ContactRole.Speaker });
            Merge(new MeetingEntity { Id = 9, InvitedId = 3, Status = ContactNetworkingStatus.Confirmed });

            var speakers = Mvx.Resolve<DAL.IContactAccessor>().AllSpeakers<ContactShortEntity>();

            // The guest is dropped, and meetings are matched by InvitedId, so speaker 1 has none
            // and speaker 3 has meeting 9.
            Assert.Equal(new[] { 1, 3 }, speakers.Select(s => s.Id));
            Assert.Null(speakers[0].Meeting);
            Assert.Equal(9, speakers[1].Meeting.Id);
        }

        [Fact]
        public void AnUpdateIsDueOnlyWhileItsAvailableVersionIsNewer()
        {
            // With no version row named content yet, ShouldUpdate throws NullReferenceException
            // rather than returning false.
            Assert.Throws<NullReferenceException>(() => VersionsHelper.ShouldUpdate("content"));

            Mvx.Resolve<IUpdateVersionsAccessor>().AddOrUpdate(new UpdateInfo
            {
                Id = 1, Name = "content", ActualVersion = DateTime.MinValue, AvailableVersion = new DateTime(2024, 5, 1)
            });
            // The available version is newer than the MinValue actual one, so an update is due;
            // EqualizeVersions then makes ShouldUpdate false.
            Assert.True(VersionsHelper.ShouldUpdate("content"));

            VersionsHelper.EqualizeVersions("content");
            Assert.False(VersionsHelper.ShouldUpdate("content"));
        }
    }
}
