/*
 * Reports Android as the platform the shared code is running on.
 */
using Events.PlatformBridge;

namespace Events.Android.PlatformBridge
{
    internal sealed class PlatformInfo : IPlatformInfo
    {
        public PlatformType Platform
        {
            get { return PlatformType.Android; }
        }
    }
}
