/*
 * Seeds the download cache from files packaged in the app's assets once per app version.
 * InitializeCache compares the stored cache version with the package version code. When the
 * package is newer, it copies each asset from the initial cache folder into the download cache
 * folder. It then rewrites the bundled index so paths point there and times are now, and finally
 * records the current version. Because the version is saved last, a failure partway leaves the
 * whole job to be redone on the next call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cirrious.MvvmCross.Plugins.DownloadCache;
using Cirrious.MvvmCross.Plugins.File;
using Events.IOC;
using Events.Logging;
using Events.PlatformBridge;
using Events.Utils;
using Newtonsoft.Json;

namespace Events.Android.Utils
{
    [Implementation(Scope = Scope.Transient)]
    internal class AndroidCacheInitializer : ICacheInitializer
    {
        /// <summary>
        /// Preference key holding the version code of the app that last seeded the cache.
        /// </summary>
        private const string keyCacheVersion = "global#cacheVersion";

        readonly IMvxFileStore _fileStore;
        readonly IPlatformPathProvider _pathProvider;
        readonly ILogger _logger;
        readonly global::Android.Content.Res.AssetManager _assets;
        readonly IPreferences _preferencesProvider;

        private const string InitialCacheAssetFolder = "initial_cache";
        private const string IndexFile = "images_CacheIndex.txt";

        public AndroidCacheInitializer(IMvxFileStore fileStore, IPlatformPathProvider pathProvider, ILogger logger, 
            IPreferences preferencesProvider)
        {
            _fileStore = fileStore;
            _pathProvider = pathProvider;
            _logger = logger;
            _assets = global::Android.App.Application.Context.Assets;
            _preferencesProvider = preferencesProvider;
        }

        public void InitializeCache()
        {
            if (IsOldCacheVersion())
            {
                var files = _assets.List(InitialCacheAssetFolder);
                // Without the index nothing is copied and no version is saved, so this check
                // repeats on every call.
                if (!files.Contains(IndexFile))
                {
                    _logger.Warning("no index file for initial cache found");
                    return;
                }
                foreach (var file in files)
                {
                    // The index is not copied as-is; ProcessAndSaveIndex writes an adjusted copy
                    // of it.
                    if (IndexFile.Equals(file)) continue;
                    ExtractFile(file);
                }
                ProcessAndSaveIndex();

                SaveCurrentCacheVersion();
            }
        }

        private bool IsOldCacheVersion()
        {
            // The stored value is unboxed to int, so the preference must hold an int. E.g. stored
            // 5 and version code 6 gives true, while 6 and 6 gives false.
            var version = (int)_preferencesProvider.GetPreference(keyCacheVersion);
            var currentVersion = global::Android.App.Application.Context.PackageManager.GetPackageInfo(global::Android.App.Application.Context.PackageName, 0).VersionCode;
            
            return currentVersion > version;
        }

        private void SaveCurrentCacheVersion()
        {
            var currentVersion = global::Android.App.Application.Context.PackageManager.GetPackageInfo(global::Android.App.Application.Context.PackageName, 0).VersionCode;
            _preferencesProvider.PutPreference(keyCacheVersion, currentVersion);
        }

        private void ProcessAndSaveIndex()
        {
            string indexContent;
            // The index is read straight from the assets, not from the copied files.
            using (var stream = _assets.Open(Path.Combine(InitialCacheAssetFolder, IndexFile)))
            using (var sr = new StreamReader(stream))
            {
                indexContent = sr.ReadToEnd();
            }

            var urls = new List<string>();
            var indexList = JsonConvert.DeserializeObject<List<MvxFileDownloadCache.Entry>>(indexContent);
            var rootDir = _pathProvider.DownloadCachePath;
            foreach (var entry in indexList)
            {
                // Only the first entry for each source URL is updated. Later entries with the same
                // URL are skipped but stay in the list that is written.
                if (urls.Contains(entry.HttpSource)) continue;
                urls.Add(entry.HttpSource);

                // Turns the index's relative path into one under the cache folder, e.g. "a.png"
                // under "cache" becomes "cache/a.png".
                entry.DownloadedPath = Path.Combine(rootDir, entry.DownloadedPath);
                entry.WhenDownloadedUtc = EVDateTime.UtcNow;
                entry.WhenLastAccessedUtc = EVDateTime.UtcNow;
            }

            // The adjusted index goes beside the extracted files, under the same file name it has
            // in the assets.
            _fileStore.WriteFile(Path.Combine(_pathProvider.DownloadCachePath, IndexFile),
                JsonConvert.SerializeObject(indexList));
        }
        
        private void ExtractFile(string assetFile)
        {
            var path = Path.Combine(InitialCacheAssetFolder, assetFile);
            var target = Path.Combine(_pathProvider.DownloadCachePath, assetFile);
            // Both streams are disposed when the copy ends or throws.
            using (var src = _assets.Open(path))
            using (var dst = _fileStore.OpenWrite(target))
            {
                src.CopyTo(dst);
            }
        }
    }
}
