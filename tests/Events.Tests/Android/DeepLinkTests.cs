using System.Collections.Generic;
using Events.Android.Utils;
using Xunit;

namespace Events.Tests.Android
{
    /// <summary>
    /// The splash screen parses a VIEW link with StartupLink and hands its parameters on through
    /// UrlLauncherBundle.
    /// </summary>
    public class DeepLinkTests
    {
        private static IDictionary<string, string> Launch(string url)
        {
            var link = StartupLink.Parse(url);
            link.Params.Add("appStarted", bool.TrueString);
            return new UrlLauncherBundle(link.Params).Data;
        }

        [Fact]
        public void MeetingLinkOpensTheMeetingStatus()
        {
            var data = Launch("https://networking.example/7/42/redirect/meetings/5/4711");

            Assert.Equal("meetingstatus", data["action"]);
            Assert.Equal("4711", data["pin"]);
            Assert.Equal("5", data["meeting"]);
            Assert.Equal("42", data["conferenceId"]);
            Assert.Equal(bool.TrueString, data["url_launcher"]);
            Assert.Equal(bool.TrueString, data["appStarted"]);
        }

        [Fact]
        public void NetworkingStartupLinkPassesItsQueryParameters()
        {
            var data = Launch("bravodor12://bravodor.com/startup/42/networking?token=abc&lang=de");

            Assert.Equal(bool.TrueString, data["networking"]);
            Assert.Equal("abc", data["token"]);
            Assert.Equal("de", data["lang"]);
            Assert.Equal("42", data["conferenceId"]);
        }

        [Fact]
        public void StartupLinkOfAnotherComponentCarriesNoParameters()
        {
            var data = Launch("bravodor1://bravodor.com/startup/42/schedule?token=abc");

            Assert.False(data.ContainsKey("networking"));
            Assert.False(data.ContainsKey("token"));
            Assert.Equal(bool.TrueString, data["url_launcher"]);
        }

        [Fact]
        public void ConferenceIdBeyondItsRangeBecomesZero()
        {
            var link = StartupLink.Parse("bravodor1://bravodor.com/startup/99999999999/networking");

            Assert.Equal("0", link.Params["conferenceId"]);
        }

        [Fact]
        public void OtherLinksAreNotStartupLinks()
        {
            Assert.Null(StartupLink.Parse("https://networking.example/event/42"));
            Assert.Null(StartupLink.Parse(null));
        }
    }
}
