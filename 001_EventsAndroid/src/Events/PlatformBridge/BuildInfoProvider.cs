/*
 * Reports the installed package's version code as the build version, reading it through the
 * application context that the injected MvvmCross Android globals supply.
 */
using Android.Content;
using Android.Content.PM;
using Cirrious.CrossCore.Droid;
using Events.IOC;
using Events.PlatformBridge;

namespace Events.PlatformBridge
{
    [Implementation(Scope = Scope.PerContext)]
    internal sealed class BuildInfoProvider : IBuildInfoProvider
    {
        private readonly IMvxAndroidGlobals _androidGlobals;

        private Context ApplicationContext
        {
            get { return _androidGlobals.ApplicationContext; }
        }

        public BuildInfoProvider(IMvxAndroidGlobals androidGlobals)
        {
            _androidGlobals = androidGlobals;
        }

        int IBuildInfoProvider.BuildVersion
        {
            // Flag 0 asks for no optional package details, because the version code is part of the
            // basic info; the lookup runs again on every read.
            get { return ApplicationContext.PackageManager.GetPackageInfo(ApplicationContext.PackageName, 0).VersionCode; }
        }
    }
}
