// Stand-in for Android's SharedPreferences: one XML file per name under <data>/shared_prefs, in Android's own format; instances are shared per name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Runtime;

namespace Android.Content
{
    public interface ISharedPreferences : IJavaObject
    {
        IDictionary<string, object> All { get; }
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        void Apply();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
    }

    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> instances = new Dictionary<string, SharedPreferences>();
        readonly Dictionary<string, object> values;
        readonly string file;

        internal static SharedPreferences Get(string name)
        {
            lock (instances)
            {
                SharedPreferences p;
                if (!instances.TryGetValue(name ?? "", out p))
                    instances[name ?? ""] = p = new SharedPreferences(Path.Combine(AndroidHost.DataPath("shared_prefs"), (name ?? "null") + ".xml"));
                return p;
            }
        }

        // Forgets the shared instances, so that a changed data folder is read afresh.
        internal static void Reset() { lock (instances) instances.Clear(); }

        SharedPreferences(string file)
        {
            this.file = file;
            values = Load(file);
        }

        static Dictionary<string, object> Load(string file)
        {
            var map = new Dictionary<string, object>();
            if (!File.Exists(file))
                return map;
            foreach (var e in XDocument.Load(file).Root.Elements())
            {
                var name = (string)e.Attribute("name");
                var value = (string)e.Attribute("value");
                // Only string, int and boolean entries are read here. Long, float and string-set
                // entries in Android's format are dropped, and the next Save writes the file
                // without them.
                switch (e.Name.LocalName)
                {
                    case "string": map[name] = e.Value; break;
                    case "int": map[name] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "boolean": map[name] = value == "true"; break;
                }
            }
            return map;
        }

        void Save()
        {
            var root = new XElement("map");
            lock (values)
                foreach (var kv in values)
                {
                    var v = kv.Value;
                    var name = new XAttribute("name", kv.Key);
                    if (v is string) root.Add(new XElement("string", name, (string)v));
                    else if (v is bool) root.Add(new XElement("boolean", name, new XAttribute("value", (bool)v ? "true" : "false")));
                    else root.Add(new XElement("int", name, new XAttribute("value", Convert.ToString(v, CultureInfo.InvariantCulture))));
                }
            lock (instances)
                new XDocument(new XDeclaration("1.0", "utf-8", "yes"), root).Save(file);
        }

        T Read<T>(string key, T defValue)
        {
            object v;
            lock (values)
                if (values.TryGetValue(key, out v))
                {
                    if (v is T) return (T)v;
                    throw new Java.Lang.ClassCastException(v.GetType().Name + " cannot be cast to " + typeof(T).Name);
                }
            return defValue;
        }

        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }
        public ISharedPreferencesEditor Edit() { return new Editor(this); }
        public bool GetBoolean(string key, bool defValue) { return Read(key, defValue); }
        public int GetInt(string key, int defValue) { return Read(key, defValue); }
        public string GetString(string key, string defValue) { return Read(key, defValue); }

        // Dispose releases only the wrapper: the shared instance stays usable, as on Android.
        protected override void Dispose(bool disposing) { }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences owner;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            readonly HashSet<string> removals = new HashSet<string>();

            public Editor(SharedPreferences owner) { this.owner = owner; }

            ISharedPreferencesEditor Put(string key, object value)
            {
                if (value == null) { removals.Add(key); changes.Remove(key); }
                else { changes[key] = value; removals.Remove(key); }
                return this;
            }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { return Put(key, value); }
            public ISharedPreferencesEditor PutInt(string key, int value) { return Put(key, value); }
            public ISharedPreferencesEditor PutString(string key, string value) { return Put(key, value); }
            public ISharedPreferencesEditor Remove(string key) { return Put(key, null); }
            /// <summary>
            /// Apply writes the file at once on the calling thread, just as Commit does; Android's
            /// Apply updates memory at once and writes to disk in the background.
            /// </summary>
            public void Apply() { Commit(); }

            public bool Commit()
            {
                lock (owner.values)
                {
                    foreach (var key in removals) owner.values.Remove(key);
                    foreach (var kv in changes) owner.values[kv.Key] = kv.Value;
                }
                owner.Save();
                return true;
            }
        }
    }
}

namespace Java.Lang
{
    public class ClassCastException : RuntimeException
    {
        public ClassCastException(string message) : base(message) { }
    }
}
