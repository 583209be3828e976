/*
 * Holds a component bundle key as a const string, compiled into callers.
 */
namespace Events.Components
{
    internal static class ComponentsBundleConstants
    {
        public const string SegmentPaggingEnabled = "pagging_enabled";
    }
}
