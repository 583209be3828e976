// Stand-in for Android.Views.LayoutInflater: builds view trees from the app's Resources/layout/*.xml (widget short names, full class names).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public class InflateException : Android.Util.AndroidRuntimeException
    {
        public InflateException(string message) : base(message) { }
    }

    // View creation hook, as Android's LayoutInflater.Factory: MvvmCross's Android binding sets one on the inflater it
    // inflates with (inflater.Factory = ...) to create or bind each view; a factory may call LayoutInflater.CreateViewFromTag
    // for the plain creation and then bind what it got back.
    public class LayoutInflater : Java.Lang.Object
    {
        public interface IFactory : IJavaObject
        {
            View OnCreateView(string name, Context context, IAttributeSet attrs);
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, XDocument> documents = new Dictionary<string, XDocument>();

        public LayoutInflater(Context context) { Context = context; }
        protected LayoutInflater(LayoutInflater original, Context newContext) { Context = newContext; Factory = original.Factory; }

        public Context Context { get; private set; }
        public IFactory Factory { get; set; }

        public static LayoutInflater From(Context context)
        {
            var a = context as Activity;
            return a != null ? a.LayoutInflater : new LayoutInflater(context);
        }

        public static LayoutInflater FromContext(Context context) { return From(context); }

        public virtual LayoutInflater CloneInContext(Context newContext) { return new LayoutInflater(this, newContext); }

        public View Inflate(int resource, ViewGroup root) { return Inflate(resource, root, root != null); }

        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var file = AppResources.FileOf(resource, "layout");
            if (file == null) throw new Android.Content.Res.Resources.NotFoundException("Layout resource ID #0x" + resource.ToString("x") + (AppResources.NameOf(resource) == null ? "" : " (" + AppResources.NameOf(resource) + ")"));
            XDocument doc;
            lock (documents)
                if (!documents.TryGetValue(file, out doc))
                    documents[file] = doc = XDocument.Load(file, LoadOptions.SetLineInfo);
            return Inflate(doc.Root, root, attachToRoot, System.IO.Path.GetFileName(file));
        }

        View Inflate(XElement element, ViewGroup root, bool attachToRoot, string file)
        {
            var attrs = Attributes(element, file);
            // Every element goes through view creation by its tag name, include, merge and
            // requestFocus too, which Android's inflater handles itself instead of creating a view
            // for them.
            var view = CreateView(element.Name.LocalName, attrs);
            ViewGroup.LayoutParams p = root == null ? null : root.GenerateLayoutParams(attrs);
            if (p != null && !attachToRoot) view.LayoutParameters = p;
            var group = view as ViewGroup;
            if (group != null) foreach (var child in element.Elements()) Inflate(child, group, true, file);
            if (root != null && attachToRoot)
            {
                root.AddView(view, p);
                return root;
            }
            return view;
        }

        static XmlAttributeSet Attributes(XElement element, string file)
        {
            var items = element.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => new XmlAttributeSet.Item
            {
                Namespace = a.Name.NamespaceName,
                Prefix = a.Name.Namespace == XNamespace.None ? null : element.GetPrefixOfNamespace(a.Name.Namespace),
                LocalName = a.Name.LocalName,
                Value = a.Value,
            });
            var line = ((System.Xml.IXmlLineInfo)element).LineNumber;
            return new XmlAttributeSet(items, file + ":" + line + " <" + element.Name.LocalName + ">");
        }

        View CreateView(string name, IAttributeSet attrs)
        {
            var view = Factory == null ? null : Factory.OnCreateView(name, Context, attrs);
            if (view == null) view = CreateViewFromTag(name, Context, attrs);
            if (view == null) throw new InflateException(attrs.PositionDescription + ": Error inflating class " + name);
            return view;
        }

        // The view class for a layout tag: a widget's short name (Android.Widget, Android.Views, Android.Webkit) or a full class
        // name, matched case-insensitively against the loaded assemblies, or against a type's [Register] Java name.
        public static Type ResolveViewType(string name)
        {
            lock (types)
            {
                Type t;
                if (types.TryGetValue(name, out t)) return t;
                // Short names are tried in Android.Widget, Android.Views and Android.Webkit only,
                // and case-insensitively; Android's inflater also tries android.app and matches
                // class names exactly.
                var candidates = name.Contains(".") ? new[] { name } : new[] { "Android.Widget." + name, "Android.Views." + name, "Android.Webkit." + name };
                var assemblies = LoadedAssemblies();
                foreach (var c in candidates)
                {
                    t = assemblies.SelectMany(SafeTypes).FirstOrDefault(x => string.Equals(x.FullName, c, StringComparison.OrdinalIgnoreCase));
                    if (t != null) break;
                }
                if (t == null && name.Contains("."))
                {
                    var jni = name.Replace('.', '/');
                    t = assemblies.SelectMany(SafeTypes).FirstOrDefault(x =>
                    {
                        var r = x.GetCustomAttribute<RegisterAttribute>(false);
                        return r != null && string.Equals(r.Name, jni, StringComparison.OrdinalIgnoreCase);
                    });
                    if (t == null && name.StartsWith("com.google.", StringComparison.OrdinalIgnoreCase))
                        t = assemblies.SelectMany(SafeTypes).FirstOrDefault(x => string.Equals(x.FullName, name.Substring(11), StringComparison.OrdinalIgnoreCase));
                }
                // The package holds the classes of every library the app was built with, also those only its layouts name.
                if (t == null && name.Contains(".") && !packageLoaded && AndroidHost.AppAssembly != null)
                {
                    packageLoaded = true;
                    var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
                    foreach (var f in System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(AndroidHost.AppAssembly.Location), "*.dll"))
                        if (!loaded.Contains(System.IO.Path.GetFileNameWithoutExtension(f)))
                            try { Assembly.LoadFrom(f); } catch (Exception) { }
                    return ResolveViewType(name);
                }
                types[name] = t;
                return t;
            }
        }

        public static View CreateViewFromTag(string name, Context context, IAttributeSet attrs)
        {
            var t = ResolveViewType(name);
            if (t == null || !typeof(View).IsAssignableFrom(t)) return null;
            var ctor = t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
            try
            {
                if (ctor != null)
                {
                    var bound = (View)ctor.Invoke(new object[] { context, attrs });
                    // A Java binding's constructor hands its arguments to Java's, which isn't here: do what View's would.
                    if (bound.Context == null) { bound.Context = context; if (attrs != null) bound.ApplyAttributes(attrs); }
                    return bound;
                }
                // Without a (Context, IAttributeSet) constructor this falls back to a (Context)
                // one and applies the attributes after it; Android throws an InflateException
                // instead, and this does so only when neither constructor exists.
                ctor = t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context) }, null);
                if (ctor == null) throw new InflateException((attrs == null ? name : attrs.PositionDescription) + ": no constructor (Context, IAttributeSet) on " + t.FullName);
                var view = (View)ctor.Invoke(new object[] { context });
                if (attrs != null) view.ApplyAttributes(attrs);
                return view;
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); }
        }

        static bool referencesLoaded, packageLoaded;

        static Assembly[] LoadedAssemblies()
        {
            if (!referencesLoaded && AndroidHost.AppAssembly != null)
            {
                referencesLoaded = true;
                foreach (var r in AndroidHost.AppAssembly.GetReferencedAssemblies())
                    try { Assembly.Load(r); } catch (Exception) { }
            }
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !a.FullName.StartsWith("System") && !a.FullName.StartsWith("Microsoft")).ToArray();
        }
    }

    // Reads a view's android: attributes, resolving references to the app's values.
    internal struct LayoutAttributes
    {
        readonly IAttributeSet set;
        public LayoutAttributes(IAttributeSet set) { this.set = set; }

        public string Raw(string name) { return set == null ? null : set.GetAttributeValue(Namespaces.Android, name); }
        public string String(string name) { var v = Raw(name); return v == null ? null : AppResources.Resolve(v); }
        public int Reference(string name) { var v = Raw(name); return v == null ? 0 : AppResources.IdOfReference(v); }

        public int Dimension(string name, int defValue)
        {
            var v = Raw(name);
            return v == null ? defValue : (int)(Android.Content.Res.Resources.ParseDimension(v) + 0.5f);
        }

        public float Float(string name, float defValue)
        {
            float f;
            return float.TryParse(String(name), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : defValue;
        }

        public int Int(string name, int defValue)
        {
            int i;
            return int.TryParse(String(name), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out i) ? i : defValue;
        }

        public bool? Bool(string name) { var s = String(name); return s == null ? (bool?)null : s == "true"; }

        public int LayoutSize(string name)
        {
            var v = String(name);
            if (v == null || v == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
            if (v == "match_parent" || v == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
            return (int)(Android.Content.Res.Resources.ParseDimension(v) + 0.5f);
        }

        public Color? Color(string name)
        {
            var v = String(name);
            if (v == null || !v.StartsWith("#")) return null;
            return Android.Graphics.Color.ParseColor(v);
        }

        public Drawable Drawable(string name)
        {
            var v = Raw(name);
            if (v == null) return null;
            var c = Color(name);
            if (c.HasValue) return new ColorDrawable(c.Value);
            var id = AppResources.IdOfReference(v);
            if (id == 0) return null;
            try { return Android.Content.Res.Resources.Instance.GetDrawable(id); }
            catch (Android.Content.Res.Resources.NotFoundException) { return null; }
        }
    }
}
