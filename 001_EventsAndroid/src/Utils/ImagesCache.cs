/*
 * Pairs an in-memory LRU bitmap cache with a set of soft-referenced bitmaps that can be reused as
 * decode targets. The set is created here and handed to BitmapLruCache, and both classes lock on
 * that same set object when touching it. Instance and CurrentCache do not return this class; they
 * return a ManagedCache created on first access and shared afterwards.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Java.Interop;
using Java.Lang;
using Events.Services;
using Runtime = Java.Lang.Runtime;

namespace Events.Android.Utils
{
    [Obsolete("LegacyCode")]
    public sealed class ImagesCache
    {
        private const string LTAG = "ImagesCache";
        private readonly ISet<SoftReferenceHolder> _reusableBitmap;
        private static Lazy<IImagesCache> _instanceHolder = new Lazy<IImagesCache>(() =>
        {
            // The size argument is the maximum heap in bytes divided by 8192; a 256 MB heap gives
            // 32768.
            return new ManagedCache((int)(Runtime.GetRuntime().MaxMemory() / 8192));
        });
        private BitmapLruCache _memoryCache;
        private ImagesCache()
        {
            Log.Debug(LTAG, "Creating reusable bitmap set");
            _reusableBitmap = new HashSet<SoftReferenceHolder>();
            int maxMemory = (int)(Runtime.GetRuntime().MaxMemory() / 1024);
            // One sixty-fourth of the heap in KB, matching BitmapLruCache's KB sizing: a 256 MB
            // heap gives 262144 KB and a 4096 KB cache.
            int cacheSize = maxMemory / 64;
            Log.Debug(LTAG, string.Format("Creating lru cache : size = {0} KB", cacheSize));
            _memoryCache = new BitmapLruCache(_reusableBitmap, cacheSize);
        }
       
        public static IImagesCache Instance
        {
            get { return _instanceHolder.Value; }
        }

        public void EvictAll()
        {
            _memoryCache.EvictAll();
        }

        public Bitmap GetBitmapFromReusableSet(BitmapFactory.Options options)
        {
            Bitmap bitmap = null;
            if (_reusableBitmap.Count > 0)
            {
                List<SoftReferenceHolder> itemsForRemove = new List<SoftReferenceHolder>();
                lock (_reusableBitmap)
                {
                    // Entries whose bitmap was collected or is immutable are dropped as they are
                    // passed; the first usable match is removed too, so it is handed out only
                    // once. Removal waits until the loop ends because a HashSet cannot change
                    // while it is being enumerated.
                    foreach (var item in _reusableBitmap)
                    {
                        var b = item.Ref.Get().JavaCast<Bitmap>();
                        if (b != null && b.IsMutable)
                        {
                            if (b.CanUseForInBitmap(options))
                            {
                                bitmap = b;
                                Log.Debug(LTAG, "Found reusable bitmap for [w={0}, h={1}]", options.OutWidth, options.OutHeight);
                                itemsForRemove.Add(item);
                                break;
                            }
                        }
                        else
                        {
                            itemsForRemove.Add(item);
                        }
                    }
   
                    foreach (var item in itemsForRemove)
                    {
                        _reusableBitmap.Remove(item);
                        Log.Debug(LTAG, "Removed immutable or gcollected bitmap reference");
                    }
                }
            }
            // Null when no candidate fits the options.
            return bitmap;
        }

        public void AddBitmapToReusableSet(Bitmap bitmap, string key = null)
        {
            // A random UUID gives untagged bitmaps distinct tags; the tag is what BitmapLruCache
            // matches when the same key is later added to the memory cache.
            if (key == null) key = Java.Util.UUID.RandomUUID().ToString();
            Log.Debug(LTAG, string.Format("Adding bitmap to reusable set {0}", key));
            var holder = bitmap.ToHolder(new Java.Lang.String(key));
            lock (_reusableBitmap)
            {
                _reusableBitmap.Add(holder);
            }
        }

        public void AddBitmapToMemoryCache(string key, Bitmap value)
        {
            _memoryCache.AddBitmapToMemoryCache(key, value);
        }

        public Bitmap GetBitmapFromMemoryCache(string key)
        {
            return _memoryCache.GetBitmapFromMemoryCache(key);
        }

        public void RemoveFromCache(string key)
        {
            Log.Debug(LTAG, string.Format("Removing bitmap from cache for key {0}", key));
            // Removing an entry makes BitmapLruCache recycle its bitmap.
            _memoryCache.Remove(new Java.Lang.String(key));
        }

        [Obsolete("Nothing happend", false)]
        public static void Reset()
        {
            
        }

        [Obsolete("Use instance instead CurrentCache", false)]
        public static IImagesCache CurrentCache
        {
            get
            {
                return Instance;
            }
        }
    }
}
