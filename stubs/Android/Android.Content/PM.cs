// Stand-in for Android.Content.PM: the package manager knows only this app (version from AndroidManifest.xml) and resolves intents through the host.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Util;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64, Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048, FontScale = 1073741824 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, SensorLandscape = 6, SensorPortrait = 7, FullSensor = 10, Locked = 14 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    public enum Permission { Granted = 0, Denied = -1 }

    [Flags]
    public enum PackageInfoFlags { Activities = 1, Receivers = 2, Services = 4, Providers = 8, Instrumentation = 16, Signatures = 64, MetaData = 128, MatchDefaultOnly = 65536 }

    public class PackageItemInfo : Java.Lang.Object
    {
        public string Name;
        public string PackageName;
        public int Icon;
        public int LabelRes;
    }

    public class ApplicationInfo : PackageItemInfo
    {
        public string DataDir;
        public string SourceDir;
        public int Flags;
        public int TargetSdkVersion = 21;
    }

    public class ActivityInfo : PackageItemInfo
    {
        public ApplicationInfo ApplicationInfo;
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo;
        public int Priority;
        public bool IsDefault;
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName;
        public int VersionCode;
        public string VersionName;
        public long FirstInstallTime;
        public long LastUpdateTime;
        public ApplicationInfo ApplicationInfo;
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public class NameNotFoundException : AndroidException
        {
            public NameNotFoundException() { }
            public NameNotFoundException(string name) : base(name) { }
        }

        public PackageInfo GetPackageInfo(string packageName, [Android.Runtime.GeneratedEnum] PackageInfoFlags flags)
        {
            if (packageName != AndroidHost.PackageName) throw new NameNotFoundException(packageName);
            return new PackageInfo
            {
                PackageName = packageName,
                VersionCode = AndroidHost.VersionCode,
                VersionName = AndroidHost.VersionName,
                ApplicationInfo = new ApplicationInfo { PackageName = packageName, DataDir = AndroidHost.DataPath() },
            };
        }

        public ApplicationInfo GetApplicationInfo(string packageName, [Android.Runtime.GeneratedEnum] PackageInfoFlags flags)
        {
            return GetPackageInfo(packageName, flags).ApplicationInfo;
        }

        public Java.Lang.ICharSequence GetApplicationLabel(ApplicationInfo info) { return new Java.Lang.String(AndroidHost.ApplicationLabel); }
        public string GetApplicationLabelFormatted(ApplicationInfo info) { return AndroidHost.ApplicationLabel; }

        public Intent GetLaunchIntentForPackage(string packageName)
        {
            var launcher = packageName == AndroidHost.PackageName ? AndroidHost.LauncherActivity : null;
            if (launcher == null) return null;
            return new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetComponent(new ComponentName(null, launcher) { });
        }

        public ResolveInfo ResolveActivity(Intent intent, [Android.Runtime.GeneratedEnum] PackageInfoFlags flags)
        {
            var c = AndroidHost.ResolveActivity(intent);
            if (c == null) return null;
            return new ResolveInfo { ActivityInfo = new ActivityInfo { Name = c.ClassName, PackageName = c.PackageName } };
        }

        public IList<ResolveInfo> QueryIntentActivities(Intent intent, [Android.Runtime.GeneratedEnum] PackageInfoFlags flags)
        {
            var r = ResolveActivity(intent, flags);
            return r == null ? new List<ResolveInfo>() : new List<ResolveInfo> { r };
        }

        public bool HasSystemFeature(string name) { return false; }
        public Permission CheckPermission(string permName, string pkgName) { return Permission.Granted; }
    }
}
