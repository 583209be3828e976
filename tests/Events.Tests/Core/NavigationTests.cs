using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.AppStartDelegates;
using Events.DAL;
using Events.Services;
using Xunit;

namespace Events.Tests.Core
{
    public class NavigationTests
    {
        [Fact]
        public void AMeetingLinkLeadsToTheMeetingsNetworkingPageAndOtherBundlesAreNoLinks()
        {
            var conference = TestApp.OpenNewConference();
            using (var connection = Mvx.Resolve<ISQLiteConnectionProvider>().Create(conference.Context))
            {
                connection.CreateTable(typeof(ConferenceEntity));
                connection.Insert(new ConferenceEntity { Id = conference.Id });
            }
            var id = conference.Id.ToString();
            UrlLauncher meeting, other;

            Assert.True(UrlLauncher.TryParse(new MvxBundle { Data = { { "url_launcher", "True" }, { "action", "meetingstatus" }, { "pin", "4711" }, { "meeting", "5" }, { "conferenceId", id } } }, out meeting));
            Assert.False(UrlLauncher.TryParse(new MvxBundle { Data = { { "notification", "" } } }, out other));

            Assert.True(meeting.IsNetworkingLink);
            Assert.Equal("https://networking.conferences.example/event/" + id + "/meetings/5?pin=4711", meeting.InternalUrl);
        }
    }
}
