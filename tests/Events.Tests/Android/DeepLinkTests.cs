using Events.Android.Utils;
using Xunit;

namespace Events.Tests.Android
{
    /// <summary>
    /// The splash screen parses a VIEW link with StartupLink and hands its parameters on through
    /// UrlLauncherBundle; the networking links themselves are followed in WebScreensTests.
    /// </summary>
    public class DeepLinkTests
    {
        [Fact]
        public void OtherLinksCarryNoNetworkingParametersAndAnIdBeyondItsRangeBecomesZero()
        {
            var data = new UrlLauncherBundle(StartupLink.Parse("bravodor1://bravodor.com/startup/42/schedule?token=abc").Params).Data;
            Assert.False(data.ContainsKey("networking"));
            Assert.False(data.ContainsKey("token"));
            Assert.Equal(bool.TrueString, data["url_launcher"]);

            Assert.Equal("0", StartupLink.Parse("bravodor1://bravodor.com/startup/99999999999/networking").Params["conferenceId"]);
            Assert.Null(StartupLink.Parse("https://networking.example/event/42"));
            Assert.Null(StartupLink.Parse(null));
        }
    }
}
