// Stand-in for Android.Content.Res: Resources (values from the app's Resource class and Resources/values), AssetManager (the app's Assets folder), TypedArray, ColorStateList, Configuration.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();
        static readonly DisplayMetrics metrics = new DisplayMetrics();

        public DisplayMetrics DisplayMetrics { get { return metrics; } }

        XElement Value(int id, string type)
        {
            var e = AppResources.Value(id, type);
            if (e == null) throw new NotFoundException("Resource ID #0x" + id.ToString("x") + " (" + type + ")");
            return e;
        }

        internal string ResolveReference(string text) { return AppResources.Resolve(text); }

        public string GetString(int id)
        {
            // The framework Ok and Cancel strings are fixed English here; Android gives them in
            // the device language.
            if (id == Android.Resource.String.Ok) return "OK";
            if (id == Android.Resource.String.Cancel) return "Cancel";
            return Unescape(AppResources.Resolve(Value(id, "string").Value));
        }

        static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
            // Only these escapes are undone here, and runs of whitespace in unquoted text are not
            // collapsed as Android's resource compiler does.
            return s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\t", "\t");
        }

        public Color GetColor(int id)
        {
            switch (id)
            {
                case Android.Resource.Color.Black: return Color.Black;
                case Android.Resource.Color.White: return Color.White;
                case Android.Resource.Color.Transparent: return Color.Transparent;
            }
            return Color.ParseColor(AppResources.Resolve(Value(id, "color").Value).Trim());
        }

        // The app has no colour state list files (Resources/color): each id is one colour.
        public ColorStateList GetColorStateList(int id) { return ColorStateList.ValueOf(GetColor(id)); }

        // "16dp", "14sp", "3px", "2.5dip" in pixels, at the stand-in's display density.
        internal static float ParseDimension(string text)
        {
            text = AppResources.Resolve(text).Trim();
            int unitAt = text.Length;
            while (unitAt > 0 && char.IsLetter(text[unitAt - 1])) unitAt--;
            float value;
            if (!float.TryParse(text.Substring(0, unitAt), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return 0;
            var unit = text.Substring(unitAt) == "dip" ? "dp" : text.Substring(unitAt);
            return TypedValue.ApplyDimension((ComplexUnitType)Math.Max(0, Array.IndexOf(new[] { "px", "dp", "sp", "pt", "in", "mm" }, unit)), value, metrics);
        }

        public float GetDimension(int id) { return ParseDimension(Value(id, "dimen").Value); }
        /// <summary>
        /// Negative dimensions give 1 here: for -2.3, (int)(-2.3 + 0.5) is -1, and Math.Max(1, -1)
        /// is 1, whereas Android keeps the sign and returns -1.
        /// </summary>
        public int GetDimensionPixelSize(int id) { var v = GetDimension(id); return v == 0 ? 0 : Math.Max(1, (int)(v + 0.5f)); }

        public Drawable GetDrawable(int id)
        {
            string kind, name;
            if (!AppResources.TryName(id, out kind, out name)) throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            if (kind == "Color") return new ColorDrawable(GetColor(id));
            return Drawable.FromResource(id, name);
        }

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            string type, n;
            bool android;
            if (AppResources.ParseReference("@" + name, out type, out n, out android) && name.Contains("/"))
                return AppResources.IdOf(type, n, android || defPackage == "android");
            return AppResources.IdOf(defType, name, defPackage == "android");
        }

        public string GetResourceEntryName(int id)
        {
            var name = AppResources.NameOf(id);
            if (name == null) throw new NotFoundException("Unable to find resource ID #0x" + id.ToString("x"));
            return name;
        }

        public Stream OpenRawResource(int id)
        {
            string kind, name;
            if (!AppResources.TryName(id, out kind, out name)) throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            var file = AppResources.FindFile(kind == "Raw" ? "raw" : kind.ToLowerInvariant(), name) ?? AppResources.FindFile("drawable", name);
            if (file == null) throw new NotFoundException("File for resource " + name);
            return File.OpenRead(file);
        }

        public class NotFoundException : AndroidException
        {
            public NotFoundException(string message) : base(message) { }
        }

        public sealed class Theme : Java.Lang.Object
        {
            internal static readonly Theme Default = new Theme();
            /// <summary>
            /// The theme, defStyleAttr and defStyleRes are ignored, so values come only from the
            /// attribute set. Unset attributes fall back to the caller's defaults rather than to
            /// theme or style values as on Android.
            /// </summary>
            public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) { return new TypedArray(set, attrs); }

            // Theme attributes the app asks for: the action bar size; anything else is not resolved.
            public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs)
            {
                if (resid == Android.Resource.Attribute.ActionBarSize || resid == AppResources.IdOf("attr", "actionBarSize"))
                {
                    outValue.Data = TypedValue.CreateComplexDimension(56, ComplexUnitType.Dip);
                    return true;
                }
                return false;
            }
        }
    }

    // Attribute values by index of a styleable array: index i reads the XML attribute named as the attr id at i.
    public sealed class TypedArray : Java.Lang.Object
    {
        readonly IAttributeSet set;
        readonly int[] attrs;

        internal TypedArray(IAttributeSet set, int[] attrs) { this.set = set; this.attrs = attrs ?? new int[0]; }

        string Raw(int index)
        {
            if (set == null || index < 0 || index >= attrs.Length) return null;
            string kind, name;
            if (!AppResources.TryName(attrs[index], out kind, out name)) return null;
            return set.GetAttributeValue(null, name);
        }
        public string GetString(int index) { var v = Raw(index); return v == null ? null : AppResources.Resolve(v); }
        public bool GetBoolean(int index, bool defValue) { var s = GetString(index); return s == null ? defValue : s == "true"; }
        public int GetInt(int index, int defValue) { int v; return int.TryParse(GetString(index), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defValue; }
        /// <summary>
        /// Recycle does nothing here, so the array stays readable afterwards; Android forbids use
        /// after recycling and throws on a second Recycle.
        /// </summary>
        public void Recycle() { }
    }

    public class ColorStateList : Java.Lang.Object
    {
        readonly int[][] states;
        readonly int[] colors;

        public ColorStateList(int[][] states, int[] colors) { this.states = states; this.colors = colors; }

        public static ColorStateList ValueOf(Color color) { return new ColorStateList(new[] { new int[0] }, new[] { color.ToArgb() }); }
        public int DefaultColor { get { return colors.Length == 0 ? 0 : colors[colors.Length - 1]; } }

        // The first entry whose states all hold (a negative id: the state must be off).
        public int GetColorForState(int[] stateSet, int defaultColor)
        {
            stateSet = stateSet ?? new int[0];
            for (int i = 0; i < states.Length; i++)
                if (states[i].All(s => s > 0 ? stateSet.Contains(s) : !stateSet.Contains(-s)))
                    return colors[i];
            return defaultColor;
        }
    }

    // The app's Assets folder, found beside the app's assembly.
    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();
        AssetManager() { }

        static string Root { get { return global::System.IO.Path.Combine(AndroidHost.AppDirectory, "Assets"); } }

        static string PathOf(string fileName) { return global::System.IO.Path.Combine(Root, fileName.TrimStart('/').Replace('/', global::System.IO.Path.DirectorySeparatorChar)); }

        public Stream Open(string fileName)
        {
            var path = PathOf(fileName);
            if (!File.Exists(path)) throw new Java.IO.FileNotFoundException(fileName);
            return File.OpenRead(path);
        }

        public string[] List(string path)
        {
            var dir = PathOf(path ?? "");
            if (!Directory.Exists(dir)) return new string[0];
            return Directory.GetFileSystemEntries(dir).Select(global::System.IO.Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        protected override void Dispose(bool disposing) { }
    }
}
