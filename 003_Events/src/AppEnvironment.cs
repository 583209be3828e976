/*
 * Reports fixed environment values: the application kind is always Branded and the build
 * configuration always Release, and other code reads these to choose its behaviour.
 */
using Events.AppSettings;
using Events.AppSettings.Configuration;

namespace Events
{
    public static class AppEnvironment
    {
        public static ApplicationKind ApplicationKind
        {
            get
            {
                return ApplicationKind.Branded;
            }
        }

        public static BuildConfiguration Build
        {
            get
            {
                return BuildConfiguration.Release;
            }
        }
    }
}
