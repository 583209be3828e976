/*
 * Applies contact updates straight to a fresh conference database. Content updates set the
 * speakers and attendee updates set the guests. Roles then reads every stored contact back as
 * id:role, sorted by id, to show which role won. The second test also marks a favourite through
 * the attendee list view model and checks that the mark survives a later attendee update.
 */
using System;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Events.DAL;
using Events.DAL.Repository;
using Events.Domain.Entities;
using Events.Services.Update;
using Events.Tests.Core;
using Events.ViewModels;
using Xunit;

namespace Events.Tests.Contacts
{
    /// <summary>
    /// Speakers come with the content update and attendees with their own; both share the contacts table.
    /// </summary>
    public class ContactRulesTests
    {
        /// <summary>
        /// Runs each main-thread request at once on the calling thread, so view-model work sent to
        /// the UI thread finishes before the next assertion.
        /// </summary>
        private sealed class InlineDispatcher : IMvxMainThreadDispatcher
        {
            public bool RequestMainThreadAction(Action action) { action(); return true; }
        }

        private static void Apply(IUpdate update)
        {
            // Save follows Apply inside the unit of work, so the update's changes are written
            // before the session is disposed and later reads see them.
            using (var session = Mvx.Resolve<IRepositoryFactory>().NewUnitOfWork(true))
            {
                update.Apply(session);
                session.Save();
            }
        }

        private static void Speakers(string speakers)
        {
            // The payload holds only the given speakers, with empty session, track and location
            // arrays.
            Apply(ContentUpdate.FromJsonString("{\"speakers\":[" + speakers + "],\"sessions\":[],\"tracks\":[],\"locations\":[]}"));
        }

        private static string Roles()
        {
            return string.Join(" ", Mvx.Resolve<IContactAccessor>().All<ContactShortEntity>().OrderBy(c => c.Id).Select(c => c.Id + ":" + c.Role));
        }

        [Fact]
        public void EachUpdateReplacesOnlyItsOwnRoleAndAnIdMovesToTheLatestRole()
        {
            TestApp.OpenNewConference();
            Speakers("{\"id\":1,\"LastName\":\"Lee\"},{\"id\":2,\"LastName\":\"Ray\"},{\"id\":9}");
            // Id 9 has no last name and is not among the stored contacts.
            Assert.Equal("1:Speaker 2:Speaker", Roles());

            // The attendee list forces the guest role, also on a speaker's id.
            Apply(AttendeesUpdate.CreateFromJsonString("[{\"id\":2,\"LastName\":\"Ray\",\"Role\":1},{\"id\":3,\"LastName\":\"Fox\"}]"));
            Assert.Equal("1:Speaker 2:Guest 3:Guest", Roles());

            Apply(AttendeesUpdate.CreateFromJsonString("[{\"id\":3,\"LastName\":\"Fox\"}]"));
            // Id 2 is missing from this attendee list and disappears entirely, while speaker 1 is
            // left untouched.
            Assert.Equal("1:Speaker 3:Guest", Roles());

            Speakers("{\"id\":3,\"LastName\":\"Fox\"}");
            // The new speaker list drops speaker 1 and takes id 3 over from the guests, leaving it
            // as the only contact.
            Assert.Equal("3:Speaker", Roles());
            Assert.Equal(new[] { 3 }, Mvx.Resolve<IContactAccessor>().AllSpeakers<ContactShortEntity>().Select(c => c.Id));
        }

        [Fact]
        public void FavouriteAttendeesStayFavouritesAcrossAnUpdate()
        {
            var conference = TestApp.OpenNewConference();
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(new InlineDispatcher());
            Apply(AttendeesUpdate.CreateFromJsonString("[{\"id\":2,\"LastName\":\"Ray\"},{\"id\":3,\"LastName\":\"Fox\"}]"));
            var attendees = Mvx.IocConstruct<AttendeesListViewModel>();
            attendees.Items.Single(i => i.Id == 3).ToggleFavoriteCommand.Execute(null);

            Apply(AttendeesUpdate.CreateFromJsonString("[{\"id\":3,\"LastName\":\"Fox\",\"Company\":\"Acme\"},{\"id\":4,\"LastName\":\"Kay\"}]"));

            var favorite = Mvx.IocConstruct<FavoriteAttendeesListViewModel>().Items.Single();
            Assert.Equal(3, favorite.Id);
            Assert.Equal("Acme", favorite.Company);
            Assert.True(favorite.IsFavorite);
            Assert.True(conference.IdStorage.ContainsIdForKey(3, IdStorageKeys.FavoriteAttendeeKey));
        }
    }
}
