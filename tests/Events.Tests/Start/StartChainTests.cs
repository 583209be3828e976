using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Widget;
using Cirrious.CrossCore;
using Events.Android;
using Events.Android.Views;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("Events.Tests.Start.AndroidHostLastOrderer", "Events.Tests")]

namespace Events.Tests.Start
{
    /// <summary>
    /// The app started once on the Android host stand-in, as the phone starts it: the host's state
    /// is static, so every test that uses it joins this collection.
    /// </summary>
    public sealed class AndroidHostFixture
    {
        public AndroidHostFixture()
        {
            AndroidHost.DataDirectory = Path.Combine(Path.GetTempPath(), "events-host-tests-" + Guid.NewGuid().ToString("N"));
            AndroidHost.AppAssembly = typeof(Setup).Assembly;
            // A week before the bundled conference (20-21 December 2026), whatever the day the tests run.
            AndroidHost.SetClock(new DateTimeOffset(2026, 12, 13, 9, 0, 0, TimeSpan.Zero));
            AndroidHost.Launch();
            Started = AndroidHost.CurrentActivity;
            StartCrashes = AndroidHost.Crashes;
        }

        /// <summary>
        /// The activity on top once the start has settled, and what crashed on the way.
        /// </summary>
        public Activity Started { get; private set; }

        public IList<Exception> StartCrashes { get; private set; }
    }

    [CollectionDefinition("Android host")]
    public sealed class AndroidHostCollection : ICollectionFixture<AndroidHostFixture>
    {
    }

    [Collection("Android host")]
    public class StartChainTests
    {
        private readonly AndroidHostFixture _host;

        public StartChainTests(AndroidHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void TheAppOpensOnTheMenuOfTheBundledConference()
        {
            var activity = Assert.IsType<ConferencePresentationView>(_host.Started);
            Assert.Empty(_host.StartCrashes);
            // Header, one row per component of Settings.xml that shows in a menu, footer.
            var menu = (ListView)activity.FindViewById(Resource.Id.NavigationMenuList);
            var rows = Enumerable.Range(1, menu.ChildCount - 2)
                .Select(i => Phone.Descendants(menu.GetChildAt(i)).OfType<TextView>().Last().Text);
            Assert.Equal(new[] { "Schedule", "What's on", "Favorites", "Talks", "Speakers", "People", "Networking list", "News",
                "#keynote", "Gallery", "Documents", "Floor plan", "Map", "Live", "About" }, rows);
            // The first page, the timetable, stands in the page area.
            Assert.NotNull(activity.SupportFragmentManager.FindFragmentById(Resource.Id.PageContainer));

            // A closed conference opens again.
            var manager = Mvx.Resolve<IConferenceManager>();
            manager.CloseConference();
            manager.OpenConference(manager.CurrentConference);
            Assert.True(manager.IsConferenceOpened);
        }
    }
}

namespace Events.Tests.Start
{
    /// <summary>
    /// Runs the Android host's collection after the others: the app it starts keeps working in the
    /// background and holds the process's static state.
    /// </summary>
    public sealed class AndroidHostLastOrderer : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName.Contains("Android host") ? 1 : 0);
        }
    }
}
