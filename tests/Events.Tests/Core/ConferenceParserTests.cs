/*
 * Checks how conference XML becomes settings. Known component elements become component objects in
 * document order, an unknown element is dropped, and displayName sets a component's name. Enabled
 * features follow the components present. Unclosed XML or a non-numeric id throws
 * ArgumentException.
 */
using System;
using System.Linq;
using Cirrious.CrossCore;
using Events.Components;
using Events.Components.Impl;
using Events.Conference;
using Xunit;

namespace Events.Tests.Core
{
    public class ConferenceParserTests
    {
        [Fact]
        public void MinimalConferenceGivesItsComponentsAndFeatures()
        {
            var conference = TestApp.OpenNewConference("<WhatsOn displayName=\"Now\"/><Documents/><Networking/><Unknown/>");

            var settings = conference.Settings;
            Assert.Equal("Test", settings.Title);
            Assert.Equal(new[] { typeof(WhatsOnComponent), typeof(DocumentsComponent), typeof(NetworkingComponent) },
                settings.UIComponents.Select(c => c.GetType()));
            Assert.Equal("Now", settings.UIComponents.First().Name);
            var components = Mvx.Resolve<IComponentManager>();
            Assert.True(components.IsFeatureEnabled("Networking"));
            // News is not among the components, so its feature is off.
            Assert.False(components.IsFeatureEnabled("News"));
        }

        [Fact]
        public void AConferenceWithoutAdvancedSettingsParses()
        {
            // This XML is built without TestApp's template and has no AdvancedSettings element,
            // and it still parses.
            var settings = new ConferenceParser().Parse("<Conference id=\"1\"><UIComponents><Documents/></UIComponents><Services/></Conference>");

            Assert.IsType<DocumentsComponent>(settings.UIComponents.Single());
        }

        [Theory]
        [InlineData("<Conference id=\"1\"><Conference>")]
        [InlineData("<Conference id=\"one\"/>")]
        public void BrokenConferenceXmlIsRejected(string xml)
        {
            Assert.Throws<ArgumentException>(() => new ConferenceParser().Parse(xml));
        }
    }
}
