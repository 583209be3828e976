// Stand-in for Android.Content.PM: the package manager knows this app (version from AndroidManifest.xml) and the other apps that EVENTS_PHONE_APPS names, and resolves intents through the host.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Util;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { KeyboardHidden = 32, Orientation = 128 }

    public enum ScreenOrientation { Portrait = 1 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    [Flags]
    public enum PackageInfoFlags { Activities = 1 }

    public class PackageItemInfo : Java.Lang.Object
    {
        public string Name;
        public string PackageName;
    }

    public class ApplicationInfo : PackageItemInfo
    {
    }

    public class ActivityInfo : PackageItemInfo
    {
        public ApplicationInfo ApplicationInfo;
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo;
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName;
        public int VersionCode;
        public string VersionName;
        public ApplicationInfo ApplicationInfo;
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public class NameNotFoundException : AndroidException
        {
            public NameNotFoundException(string name) : base(name) { }
        }

        // Other apps are installed when EVENTS_PHONE_APPS names their packages, comma-separated (e.g. com.facebook.katana).
        public PackageInfo GetPackageInfo(string packageName, [Android.Runtime.GeneratedEnum] PackageInfoFlags flags)
        {
            var other = packageName != AndroidHost.PackageName;
            if (other && Array.IndexOf((Environment.GetEnvironmentVariable("EVENTS_PHONE_APPS") ?? "").Split(','), packageName) < 0) throw new NameNotFoundException(packageName);
            return new PackageInfo
            {
                PackageName = packageName,
                VersionCode = other ? 0 : AndroidHost.VersionCode,
                VersionName = other ? null : AndroidHost.VersionName,
                ApplicationInfo = new ApplicationInfo { PackageName = packageName },
            };
        }

        /// <summary>
        /// The info argument is ignored, so every package gets this app's label; Android returns
        /// the label of the package it is given.
        /// </summary>
        public Java.Lang.ICharSequence GetApplicationLabel(ApplicationInfo info) { return new Java.Lang.String(AndroidHost.ApplicationLabel); }

        public Intent GetLaunchIntentForPackage(string packageName)
        {
            // Other packages get null here even when they are listed as installed. The returned
            // intent also lacks the NewTask flag, which Android adds to launch intents.
            var launcher = packageName == AndroidHost.PackageName ? AndroidHost.LauncherActivity : null;
            if (launcher == null) return null;
            return new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetComponent(new ComponentName(null, launcher));
        }

        public ResolveInfo ResolveActivity(Intent intent, [Android.Runtime.GeneratedEnum] PackageInfoFlags flags)
        {
            var c = AndroidHost.ResolveActivity(intent);
            if (c == null) return null;
            return new ResolveInfo { ActivityInfo = new ActivityInfo { Name = c.ClassName, PackageName = c.PackageName } };
        }
    }
}
