/*
 * Answers whether a named file exists in an APK assets folder, caching each folder's listing after
 * its first lookup. One process-wide instance is created lazily and thread-safely from
 * Application.Context. The cache is keyed by folder, and a null folder is stored under the empty
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace Events.Android.PlatformBridge
{
    public sealed class AssetsProvider
    {
        private static readonly Lazy<AssetsProvider> InstanceHolder = new Lazy<AssetsProvider>(
            Creator, 
            true);

        private readonly Context _context;

        private readonly Dictionary<string, List<string>> _assetsByFolder = new Dictionary<string, List<string>>();

        private static AssetsProvider Creator()
        {
            return new AssetsProvider(Application.Context);
        }

        private AssetsProvider(Context context)
        {
            _context = context;
        }

        public static AssetsProvider Instance
        {
            get { return InstanceHolder.Value; }
        }

        public bool InAssets(string dir, string name)
        {
            string key = dir ?? string.Empty;
            List<string> assets = null;
            if (_assetsByFolder.ContainsKey(key))
            {
                lock (_assetsByFolder)
                {
                    _assetsByFolder.TryGetValue(key, out assets);
                }
            }

            if (assets == null)
            {
                // On a miss the folder is listed without holding the lock, so two threads may both
                // list it. The second check below keeps only the first listing in the cache, and
                // each caller still searches its own list.
                assets = _context.Assets.List(dir).ToList();
                lock (_assetsByFolder)
                {
                    if (!_assetsByFolder.ContainsKey(key))
                    {
                        _assetsByFolder.Add(key, assets);
                    }
                }
            }

            // The match is an exact, case-sensitive comparison of the full file name.
            return assets.Any(a => a == name);
        }
    }
}
