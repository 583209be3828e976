/*
 * An LRU memory cache of ManagedBitmapDrawables keyed by string, plus a locked list of bitmaps
 * that new decodes may reuse as InBitmap targets. Add links each drawable to the cache: it raises
 * the drawable's cache count, stores the key in UserInfo and subscribes to its display events. A
 * bitmap therefore enters the reusable list when it stops being shown and leaves it when shown
 * again. A bitmap taken for reuse has its drawable marked reused and removed, and EntryRemoved
 * then disposes that wrapper without recycling the shared bitmap.
 */
namespace Events.Android.Utils {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Android.Graphics;
    using global::Android.Graphics.Drawables;
    using global::Android.Util;
    using Java.Util;
    using Services;

    [Obsolete("LegacyCode")]
    public class ManagedCache: LruCache, IImagesCache {
        /// <summary>
        /// SizeOf counts sizes in kilobytes, so the limit is at least 12000 KB; a request of 5000
        /// becomes 12000.
        /// </summary>
        public ManagedCache(int maxSize) : base(Math.Max(12000, maxSize)) {
        }

        public BitmapDrawable GetBitmapFromMemoryCache(string key) {
            using (var s = new Java.Lang.String(key)) {
                var image = Get(s) as ManagedBitmapDrawable;
                if (image == null) {
                    Events.Services.Log.Debug("Cache", "did not found {0} in cache", key);
                }
                return image;
            }
        }

        public void AddBitmapToMemoryCache(string key, BitmapDrawable value) {
            Add(value as ManagedBitmapDrawable, key);
        }

        public void AddBitmapToReusableSet(Bitmap bitmap, string key) {
            // A null key gets a random UUID. The bitmap is also wrapped and cached under that key,
            // so its memory counts against the cache limit and eviction drops it from the list.
            var realkey = key ?? UUID.RandomUUID().ToString();
            this.AddBitmapToMemoryCache(realkey, new ManagedBitmapDrawable(bitmap));

            lock (reusableImages) {
                reusableImages.Add(new System.Tuple<string, Bitmap>(realkey, bitmap));
            }
        }

        public Bitmap GetBitmapFromReusableSet(BitmapFactory.Options options) {
            try {
                Bitmap bmp = null;

                // Null or immutable entries are dropped during the scan; the first mutable bitmap
                // that CanUseForInBitmap accepts is taken, and the scan stops.
                if (reusableImages.Count > 0) {
                    var itemsToRemove = new List<Tuple<string, Bitmap>>();
                    lock (reusableImages) {
                        foreach (var item in reusableImages) {
                            var bitmapItem = item.Item2;
                            if (bitmapItem != null && bitmapItem.IsMutable) {
                                if (bitmapItem.CanUseForInBitmap(options)) {
                                    bmp = bitmapItem;
                                    itemsToRemove.Add(item);
                                    break;
                                }
                            } else {
                                itemsToRemove.Add(item);
                            }
                        }

                        foreach (var item in itemsToRemove) {
                            reusableImages.Remove(item);
                            if (item.Item1 != null) {
                                // The cached wrapper is marked reused before it is removed, so
                                // EntryRemoved finds no valid bitmap and disposes only the
                                // wrapper.
                                var drawable = GetBitmapFromMemoryCache(item.Item1) as ManagedBitmapDrawable;
                                if (drawable != null) {
                                    drawable.MarkReused();
                                    Remove(item.Item1);
                                }
                            }
                        }
                    }
                }

                return bmp;
            } catch(System.Exception e) {
                Events.Services.Log.Error("cache", "exception during reusing: {0}", e);
                return null;
            }
        }

        void OnDisplayed(object sender, EventArgs e) {
            var drawable = sender as ManagedBitmapDrawable;
            lock (reusableImages) {
                // Only the first entry with the drawable's key is removed.
                var elementToRemove = reusableImages.Where(k => k.Item1.Equals(drawable.UserInfo));
                if (elementToRemove.Any()) {
                    reusableImages.Remove(elementToRemove.First());
                }
            }
        }

        void NoLongerDisplayed(object sender, EventArgs e) {
            var drawable = sender as ManagedBitmapDrawable;
            if (drawable.HasValidBitmap()) {
                lock (reusableImages) {
                    reusableImages.Add(new System.Tuple<string, Bitmap>(drawable.UserInfo, drawable.Bitmap));
                }
            }
        }

        void Add(ManagedBitmapDrawable drawable, string key) {
            if (drawable == null) {
                throw new ArgumentNullException("drawable");
            }
            if (key == null) {
                throw new ArgumentNullException("key");
            }

            // A drawable whose Java peer handle is zero is not cached. If an entry already exists
            // under the same key, it is kept and the new drawable is ignored.
            if (drawable.Handle == IntPtr.Zero) {
                return;
            }
            using (var s = new Java.Lang.String(key)) {
                if (Get(s) != null) {
                    return;
                }
                Put(s, drawable);
                drawable.SetIsCached(true);
                drawable.Displayed += OnDisplayed;
                drawable.NoLongerDisplayed += NoLongerDisplayed;
                drawable.UserInfo = key;
            }
        }

        protected override void EntryRemoved(bool evicted, Java.Lang.Object key, Java.Lang.Object oldValue, Java.Lang.Object newValue) {
            var drawable = oldValue as ManagedBitmapDrawable;
            // Lowering the cache count can free the bitmap at once if the drawable is not
            // displayed.
            drawable.SetIsCached(false);
            lock (reusableImages) {
                var elementToRemove = reusableImages.Where(k => k.Item1.Equals(drawable.UserInfo));
                if (elementToRemove.Any()) {
                    reusableImages.Remove(elementToRemove.First());
                }
            }
            // A drawable whose bitmap is still valid keeps its subscriptions and is not disposed.
            if (drawable.HasValidBitmap()) {
                return;
            }
            drawable.Displayed -= OnDisplayed;
            drawable.NoLongerDisplayed -= NoLongerDisplayed;
            drawable.Dispose();
        }

        protected override int SizeOf(Java.Lang.Object key, Java.Lang.Object value) {
            var bitmapDrawable = value as ManagedBitmapDrawable;
            // Reports the size in whole kilobytes; a 4,194,304-byte bitmap counts as 4096.
            return bitmapDrawable.Bitmap.ByteCount / 1024;
        }

        void IImagesCache.EvictAll() {
            base.EvictAll();
        }

        private List<Tuple<string, Bitmap>> reusableImages = new List<Tuple<string, Bitmap>>();
    }
}
