using Cirrious.CrossCore;
using Events.DAL;
using Events.Services;
using Events.Tests.Core;
using Xunit;
using UriComposer = Events.Components.NetworkingComponent.UriComposer;

namespace Events.Tests.Web
{
    public class NetworkingRulesTests
    {
        [Fact]
        public void NetworkingPagesLieOnTheNetworkingHostUnderTheConferenceWithThePinEscaped()
        {
            var conference = TestApp.OpenNewConference();
            using (var connection = Mvx.Resolve<ISQLiteConnectionProvider>().Create(conference.Context))
            {
                connection.CreateTable(typeof(ConferenceEntity));
                connection.Insert(new ConferenceEntity { Id = conference.Id });
            }
            var root = conference.Context.ServerSettings.NetworkingUri.AbsoluteUri + "event/" + conference.Id + "/";

            Assert.Equal(root + "login", UriComposer.StartupLogin(conference).AbsoluteUri);
            Assert.Equal(root + "login?returnTo=questions", UriComposer.EventQuestionsLogin(conference).AbsoluteUri);
            Assert.Equal(root + "meetings/new?attendee=504", UriComposer.AttendeeNewMeeting(conference, 504).AbsoluteUri);
            Assert.Equal(root + "meetings/602", UriComposer.AttendeeMeetingStatus(conference, 602).AbsoluteUri);
            Assert.Equal(root + "login?pin=12%2034%26x", UriComposer.StartupAutologin(conference, "12 34&x").AbsoluteUri);
        }
    }
}
