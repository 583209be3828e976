/*
 * Opens named bundle items, gives their URI, and checks whether they exist.
 */
using System.IO;
using System;

namespace Events.PlatformBridge
{
    public interface IBundleProvider
    {
        Stream OpenBundleItem(string name);

        Uri BundleItemUrl(string name);

        bool CheckExists(string name);
    }
}
