/*
 * Keeps decoded bitmaps in an Android LruCache whose sizes are measured in kilobytes, keyed by
 * Java strings built from managed keys. It shares a set of soft-reference holders with its creator
 * and locks on that set for each access here. Adding a key first drops any holder in the shared
 * set tagged with the same key. Removing an entry recycles and disposes its bitmap.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Util;
using Java.Interop;
using Events.Services;
using Log = Events.Services.Log;

namespace Events.Android.Utils
{
    sealed class BitmapLruCache : LruCache
    {
        private const string LTAG = "BitmapLruCache";
        private readonly ISet<SoftReferenceHolder> _reusableBitmap;
 
        public BitmapLruCache(ISet<SoftReferenceHolder> reusableBitmapSet,int cacheSize)
            : base(cacheSize)
        {
            _reusableBitmap = reusableBitmapSet;
        }
 
        /// <summary>
        /// Runs on eviction, on explicit Remove and on replacement alike; the removed bitmap is
        /// recycled and its managed wrapper disposed, so a bitmap must not be used after it leaves
        /// the cache.
        /// </summary>
        protected override void EntryRemoved(bool evicted,Java.Lang.Object key, Java.Lang.Object oldValue, Java.Lang.Object newValue)
        {
            Log.Debug(LTAG, string.Format("removing from lru cache ({3}); current hitCount = {0}, size = {1}, missCount = {2}", HitCount(), Size(), MissCount(),key));
            var oldV = oldValue as global::Android.Graphics.Bitmap;
            lock (_reusableBitmap)
            {
                oldV.Recycle();
                oldV.Dispose();
            }
        }

        protected override int SizeOf(Java.Lang.Object key,Java.Lang.Object value)
        {
            var v = value as global::Android.Graphics.Bitmap;
            // Entry size is reported in KB, so the cacheSize given to the constructor is a KB
            // budget; a 1,000,000-byte bitmap counts as 976.
            return v.ByteCount / 1024;
        }

        public void AddBitmapToMemoryCache(string key, global::Android.Graphics.Bitmap value)
        {
            if (GetBitmapFromMemoryCache(key) == null)
            {
                CheckRemoveDublicates(new Java.Lang.String(key));
                Put(new Java.Lang.String(key), value);
            }
        }

        private void CheckRemoveDublicates(Java.Lang.String key)
        {
            SoftReferenceHolder forRemove = null;
            lock (_reusableBitmap)
            {
                foreach (var softPair in _reusableBitmap)
                {
                    if (softPair.Tag != null &&
                        softPair.Tag.JavaCast<Java.Lang.String>().Equals(key))
                    {
                        forRemove = softPair;
                        break;
                    }
                }
                if (forRemove != null)
                {
                    Log.Debug(LTAG, "Removing dublicate from soft references");
                    _reusableBitmap.Remove(forRemove);
                }
            }
        }
 
        public Bitmap GetBitmapFromMemoryCache(string key)
        {
            return Get(new Java.Lang.String(key)).JavaCast<Bitmap>();
        }
    }
}
