// Part of the Android host stand-in: the app's resources, from its generated Resource class (names <-> ids, by reflection) and its Resources/ folder (values/*.xml, layout, menu, drawable files).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.App
{
    internal static class AppResources
    {
        static readonly Dictionary<string, string> kinds = new Dictionary<string, string>
        {
            { "id", "Id" }, { "layout", "Layout" }, { "string", "String" }, { "color", "Color" }, { "dimen", "Dimension" },
            { "drawable", "Drawable" }, { "mipmap", "Mipmap" }, { "style", "Style" }, { "attr", "Attribute" }, { "integer", "Integer" },
            { "bool", "Boolean" }, { "array", "Array" }, { "menu", "Menu" }, { "raw", "Raw" }, { "anim", "Animation" },
            { "animator", "Animator" }, { "xml", "Xml" }, { "styleable", "Styleable" }, { "plurals", "Plurals" }, { "interpolator", "Interpolator" },
        };

        sealed class Table
        {
            public readonly Dictionary<string, Dictionary<string, int>> ByName = new Dictionary<string, Dictionary<string, int>>();
            public readonly Dictionary<int, KeyValuePair<string, string>> ById = new Dictionary<int, KeyValuePair<string, string>>();
        }

        static Table app, framework;
        static Dictionary<string, XElement> values;
        static readonly object sync = new object();

        static Table Load(Type resource)
        {
            var t = new Table();
            if (resource == null) return t;
            foreach (var nested in resource.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
            {
                var byName = new Dictionary<string, int>(StringComparer.Ordinal);
                t.ByName[nested.Name] = byName;
                foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var id = (int)f.GetValue(null);
                    byName[f.Name] = id;
                    if (nested.Name != "Styleable" && !t.ById.ContainsKey(id))
                        t.ById[id] = new KeyValuePair<string, string>(nested.Name, f.Name);
                }
            }
            return t;
        }

        static Table App
        {
            get
            {
                lock (sync)
                {
                    if (app == null)
                    {
                        var asm = AndroidHost.AppAssembly;
                        Type r = null;
                        if (asm != null)
                        {
                            try { r = asm.GetTypes().FirstOrDefault(x => x.Name == "Resource" && !x.IsNested && x.GetNestedType("Id", BindingFlags.Public | BindingFlags.NonPublic) != null || x.Name == "Resource" && x.GetNestedType("Layout", BindingFlags.Public | BindingFlags.NonPublic) != null); }
                            catch (ReflectionTypeLoadException e) { r = e.Types.FirstOrDefault(x => x != null && x.Name == "Resource"); }
                        }
                        app = Load(r);
                    }
                    return app;
                }
            }
        }

        static Table Framework { get { lock (sync) return framework ?? (framework = Load(typeof(global::Android.Resource))); } }

        internal static void Reset() { lock (sync) { app = null; values = null; } }

        static string Kind(string type)
        {
            string k;
            return kinds.TryGetValue(type, out k) ? k : char.ToUpperInvariant(type[0]) + type.Substring(1);
        }

        // The id of a resource by its type ("drawable", "id", ...) and name; 0 when there is none, as Android's GetIdentifier.
        internal static int IdOf(string type, string name, bool android = false)
        {
            Dictionary<string, int> byName;
            int id;
            var t = android ? Framework : App;
            // Framework names are written as in Android ("list", "simple_list_item_1") and declared as in Xamarin ("List", "SimpleListItem1").
            if (android) name = string.Concat(name.Split('_').Where(p => p.Length > 0).Select(p => char.ToUpperInvariant(p[0]) + p.Substring(1)));
            if (t.ByName.TryGetValue(Kind(type), out byName) && (byName.TryGetValue(name, out id) || byName.TryGetValue(name.Replace('.', '_'), out id)))
                return id;
            return 0;
        }

        // (kind, name) of an id: kind is the Resource class's nested name ("Layout", "Id", ...).
        internal static bool TryName(int id, out string kind, out string name)
        {
            KeyValuePair<string, string> kv;
            if (App.ById.TryGetValue(id, out kv) || Framework.ById.TryGetValue(id, out kv))
            {
                kind = kv.Key; name = kv.Value;
                return true;
            }
            kind = name = null;
            return false;
        }

        internal static string NameOf(int id)
        {
            string kind, name;
            return TryName(id, out kind, out name) ? name : null;
        }

        internal static string ResourcesDir { get { return Path.Combine(AndroidHost.AppDirectory, "Resources"); } }

        // A file of a resource folder kind ("layout", "menu", "drawable"...), found case-insensitively, with any extension.
        internal static string FindFile(string folder, string name)
        {
            var dir = Path.Combine(ResourcesDir, folder);
            if (!Directory.Exists(dir)) return null;
            // Android requires lowercase resource file names; this lookup ignores case and takes
            // the first file of any extension that the directory listing returns.
            return Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        }

        internal static string FileOf(int id, string folder)
        {
            var name = NameOf(id);
            return name == null ? null : FindFile(folder, name);
        }

        static Dictionary<string, XElement> Values
        {
            get
            {
                lock (sync)
                {
                    if (values != null) return values;
                    values = new Dictionary<string, XElement>();
                    // Only Resources/values is read, so qualified folders such as values-land or
                    // values-fr never apply, unlike Android, which picks the values folder that
                    // matches the device configuration.
                    var dir = Path.Combine(ResourcesDir, "values");
                    if (Directory.Exists(dir))
                        foreach (var file in Directory.GetFiles(dir, "*.xml").OrderBy(f => f))
                            foreach (var e in XDocument.Load(file).Root.Elements())
                            {
                                var name = (string)e.Attribute("name");
                                if (name == null) continue;
                                var type = e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName;
                                if (type == "string-array" || type == "integer-array") type = "array";
                                // A later file with the same type/name silently replaces the
                                // earlier entry, in ordinal file-name order, whereas the Android
                                // build rejects duplicate resources.
                                values[type + "/" + name] = e;
                            }
                    return values;
                }
            }
        }

        // The element of a value resource by type ("string", "color", "dimen", "integer", "bool", "array", "style") and name.
        internal static XElement Value(string type, string name)
        {
            XElement e;
            return Values.TryGetValue(type + "/" + name, out e) ? e : null;
        }

        internal static XElement Value(int id, string type)
        {
            var name = NameOf(id);
            return name == null ? null : Value(type, name);
        }

        // Splits "@type/name", "@+id/name", "@android:type/name", "?attr/name" into its parts.
        internal static bool ParseReference(string text, out string type, out string name, out bool android)
        {
            type = name = null;
            android = false;
            if (string.IsNullOrEmpty(text) || (text[0] != '@' && text[0] != '?') || text.Length < 3) return false;
            var s = text.Substring(1).TrimStart('+');
            if (s.StartsWith("android:")) { android = true; s = s.Substring(8); }
            var slash = s.IndexOf('/');
            if (slash < 0) return false;
            type = s.Substring(0, slash);
            name = s.Substring(slash + 1);
            return true;
        }

        internal static int IdOfReference(string text)
        {
            string type, name;
            bool android;
            int n;
            if (ParseReference(text, out type, out name, out android)) return IdOf(type, name, android);
            return int.TryParse(text, out n) ? n : 0;
        }

        // The text of a value, following "@type/name" references to other values.
        internal static string Resolve(string text)
        {
            // References are followed at most ten deep, and an @android: reference is returned as
            // its raw text, whereas Android also resolves framework values.
            for (int depth = 0; depth < 10 && text != null && text.StartsWith("@"); depth++)
            {
                string type, name;
                bool android;
                if (!ParseReference(text, out type, out name, out android) || android) break;
                var e = Value(type, name);
                if (e == null) break;
                text = e.Value;
            }
            return text;
        }
    }
}
