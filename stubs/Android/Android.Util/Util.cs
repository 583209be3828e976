// Stand-in for Android.Util: Log (to the host's log), IAttributeSet (over a layout's XML attributes), DisplayMetrics of the stand-in screen, TypedValue, a working LruCache.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Runtime;

namespace Android.Util
{
    /// <summary>
    /// Mimics Android.Util: Log sends each message to the host's log under a one-letter priority
    /// and a tag, XmlAttributeSet looks up a layout element's attributes, DisplayMetrics and
    /// TypedValue convert dimensions for a fixed screen, and LruCache keeps its entries in use
    /// order and evicts from the least recent end until the SizeOf total fits.
    /// </summary>
    public enum LogPriority { Verbose = 2, Debug = 3, Info = 4, Warn = 5, Error = 6 }

    public static class Log
    {
        static int Write(LogPriority p, string tag, string msg)
        {
            AndroidHost.Log(p.ToString()[0] + "/" + tag, msg);
            // This always returns 0, while Android's Log returns the number of bytes written.
            return 0;
        }

        static string Format(string format, object[] args) { return args == null || args.Length == 0 ? format : string.Format(format, args); }

        public static int Verbose(string tag, string msg) { return Write(LogPriority.Verbose, tag, msg); }
        public static int Verbose(string tag, string format, params object[] args) { return Write(LogPriority.Verbose, tag, Format(format, args)); }
        public static int Debug(string tag, string msg) { return Write(LogPriority.Debug, tag, msg); }
        public static int Debug(string tag, string format, params object[] args) { return Write(LogPriority.Debug, tag, Format(format, args)); }
        public static int Info(string tag, string msg) { return Write(LogPriority.Info, tag, msg); }
        public static int Warn(string tag, string msg) { return Write(LogPriority.Warn, tag, msg); }
        public static int Warn(string tag, string format, params object[] args) { return Write(LogPriority.Warn, tag, Format(format, args)); }
        public static int Error(string tag, string msg) { return Write(LogPriority.Error, tag, msg); }
        public static int Error(string tag, string format, params object[] args) { return Write(LogPriority.Error, tag, Format(format, args)); }
        public static int WriteLine(LogPriority priority, string tag, string msg) { return Write(priority, tag, msg); }
    }

    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException() { }
        public AndroidException(string message) : base(message) { }
    }

    public class AndroidRuntimeException : Java.Lang.RuntimeException
    {
        public AndroidRuntimeException(string message) : base(message) { }
    }

    public interface IAttributeSet : IJavaObject
    {
        string PositionDescription { get; }
        string GetAttributeValue(string namespaceURI, string name);
        int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue);
    }

    // A layout element's attributes. Names are given as written ("android:id", "local:MvxBind"); a lookup
    // matches the namespace URI or prefix (or any, when null) and the local or the written name.
    public sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        public sealed class Item
        {
            public string Prefix;
            public string Namespace;
            public string LocalName;
            public string Value;
            public string Name { get { return string.IsNullOrEmpty(Prefix) ? LocalName : Prefix + ":" + LocalName; } }
        }

        readonly List<Item> items;

        public XmlAttributeSet(IEnumerable<Item> items, string position)
        {
            this.items = items.ToList();
            PositionDescription = position;
        }
        public string PositionDescription { get; private set; }

        Item Find(string ns, string name)
        {
            foreach (var i in items)
                if ((i.LocalName == name || i.Name == name) && (ns == null || ns == i.Namespace || ns == i.Prefix || (ns == "" && i.Prefix == null)))
                    return i;
            return null;
        }

        public string GetAttributeValue(string namespaceURI, string name) { var i = Find(namespaceURI, name); return i == null ? null : i.Value; }
        public int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue)
        {
            var v = GetAttributeValue(namespaceURI, attribute);
            var id = v == null ? 0 : AppResources.IdOfReference(v);
            return id == 0 ? defaultValue : id;
        }
    }

    internal static class Namespaces
    {
        public const string Android = "http://schemas.android.com/apk/res/android";
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// These are fixed values, while on Android they come from the device's display.
        /// </summary>
        public float Density = 3f;
        public float ScaledDensity = 3f;
        public int WidthPixels = 1080;
        public int HeightPixels = 1920;
        public float Xdpi = 480f;
    }

    public enum ComplexUnitType { Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    public class TypedValue : Java.Lang.Object
    {
        public int Data;

        internal static int CreateComplexDimension(int value, ComplexUnitType unit) { return (value << 8) | (int)unit; }

        public static float ApplyDimension([GeneratedEnum] ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
                default: return value;
            }
        }

        /// <summary>
        /// Bits 8 and up are read as a whole number and the radix bits are ignored, so this decodes
        /// as Android does only for values made with CreateComplexDimension.
        /// </summary>
        public static float ComplexToDimension(int data, DisplayMetrics metrics) { return ApplyDimension((ComplexUnitType)(data & 0xf), data >> 8, metrics); }
        /// <summary>
        /// A nonzero size under half a pixel gives 0 here, while Android gives 1, or -1 for a
        /// negative size.
        /// </summary>
        public static int ComplexToDimensionPixelSize(int data, DisplayMetrics metrics) { return (int)(ComplexToDimension(data, metrics) + 0.5f); }
    }

    // A least-recently-used cache bounded by SizeOf; EntryRemoved hears of each eviction and replacement.
    public class LruCache : Java.Lang.Object
    {
        readonly LinkedList<KeyValuePair<Java.Lang.Object, Java.Lang.Object>> order = new LinkedList<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>();
        readonly Dictionary<Java.Lang.Object, LinkedListNode<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>> map = new Dictionary<Java.Lang.Object, LinkedListNode<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>>();
        int size, maxSize;

        /// <summary>
        /// There is no check here, while Android throws IllegalArgumentException for a maxSize of 0
        /// or less.
        /// </summary>
        public LruCache(int maxSize) { this.maxSize = maxSize; }

        int hitCount, missCount;
        public int HitCount() { return hitCount; }
        public int MissCount() { return missCount; }
        public int Size() { lock (map) return size; }

        protected virtual int SizeOf(Java.Lang.Object key, Java.Lang.Object value) { return 1; }
        protected virtual void EntryRemoved(bool evicted, Java.Lang.Object key, Java.Lang.Object oldValue, Java.Lang.Object newValue) { }

        public Java.Lang.Object Get(Java.Lang.Object key)
        {
            lock (map)
            {
                LinkedListNode<KeyValuePair<Java.Lang.Object, Java.Lang.Object>> node;
                if (map.TryGetValue(key, out node))
                {
                    order.Remove(node);
                    order.AddFirst(node);
                    hitCount++;
                    return node.Value.Value;
                }
                // A miss returns null at once, while Android first calls the overridable Create
                // for the key.
                missCount++;
                return null;
            }
        }

        public Java.Lang.Object Put(Java.Lang.Object key, Java.Lang.Object value)
        {
            Java.Lang.Object previous = null;
            lock (map)
            {
                LinkedListNode<KeyValuePair<Java.Lang.Object, Java.Lang.Object>> node;
                if (map.TryGetValue(key, out node))
                {
                    previous = node.Value.Value;
                    size -= SizeOf(key, previous);
                    order.Remove(node);
                }
                map[key] = order.AddFirst(new KeyValuePair<Java.Lang.Object, Java.Lang.Object>(key, value));
                size += SizeOf(key, value);
            }
            if (previous != null) EntryRemoved(false, key, previous, value);
            TrimToSize(maxSize);
            return previous;
        }

        public Java.Lang.Object Remove(Java.Lang.Object key)
        {
            Java.Lang.Object previous = null;
            lock (map)
            {
                LinkedListNode<KeyValuePair<Java.Lang.Object, Java.Lang.Object>> node;
                if (!map.TryGetValue(key, out node)) return null;
                previous = node.Value.Value;
                map.Remove(key);
                order.Remove(node);
                size -= SizeOf(key, previous);
            }
            EntryRemoved(false, key, previous, null);
            return previous;
        }

        public void TrimToSize(int max)
        {
            while (true)
            {
                KeyValuePair<Java.Lang.Object, Java.Lang.Object> last;
                lock (map)
                {
                    if (size <= max || order.Count == 0) return;
                    last = order.Last.Value;
                    order.RemoveLast();
                    map.Remove(last.Key);
                    size -= SizeOf(last.Key, last.Value);
                }
                EntryRemoved(true, last.Key, last.Value, null);
            }
        }

        public void EvictAll() { TrimToSize(-1); }
    }
}
