using System;
using System.Linq;
using System.Threading;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Events.DAL;
using Events.DAL.Merger;
using Events.DAL.Repository;
using Events.Domain.Entities;
using Events.ViewModels;
using Xunit;

namespace Events.Tests.Core
{
    public class AttendeeSearchTests
    {
        private sealed class InlineDispatcher : IMvxMainThreadDispatcher
        {
            public bool RequestMainThreadAction(Action action) { action(); return true; }
        }

        [Fact]
        public void SearchKeepsTheAttendeesMatchingEveryWordOfTheTerm()
        {
            TestApp.OpenNewConference();
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(new InlineDispatcher());
            var factory = Mvx.Resolve<IRepositoryFactory>();
            using (var session = factory.NewUnitOfWork(true))
            {
                Mvx.Resolve<IMergerFactory>().NewMerger<ContactEntity>().Merge(session, new[]
                {
                    new ContactEntity { Id = 1, FirstName = "Ann", LastName = "Lee", Company = "Acme" },
                    new ContactEntity { Id = 2, FirstName = "Bob", LastName = "Ray", Company = "Contoso" },
                    new ContactEntity { Id = 3, FirstName = "Carl", LastName = "Lee", Company = "Contoso" }
                });
                session.Save();
            }
            var attendees = Mvx.IocConstruct<AttendeesListViewModel>();
            Func<string, string[]> search = term =>
            {
                var before = attendees.Items;
                attendees.SearchTerm = term;
                for (var i = 0; i < 250 && ReferenceEquals(before, attendees.Items); i++)
                    Thread.Sleep(20);
                return attendees.Items.Select(a => a.FirstName).OrderBy(n => n).ToArray();
            };

            Assert.Equal(new[] { "Ann", "Carl" }, search("LEE"));
            Assert.Equal(new[] { "Carl" }, search("lee contoso"));
            Assert.Equal(new[] { "Ann", "Bob", "Carl" }, search(" "));
        }
    }
}
