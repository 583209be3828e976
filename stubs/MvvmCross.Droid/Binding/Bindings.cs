// Stand-in for MvvmCross 3's binding engine (Cirrious.MvvmCross.Binding): binding descriptions, the "Swiss" MvxBind parser, source paths watched through INotifyPropertyChanged, and the binding that joins a source path to a target binding through a converter.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BindingFlags = System.Reflection.BindingFlags;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.IoC;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Binding.Bindings.Target;
using Cirrious.MvvmCross.Binding.Bindings.Target.Construction;

namespace Cirrious.MvvmCross.Binding
{
    // Mvx lookups that are safe before Setup has created the container.
    internal static class MvxSafe
    {
        public static bool TryResolve<T>(out T value) where T : class
        {
            value = null;
            return MvxSingleton<IMvxIoCProvider>.Instance != null && Mvx.TryResolve(out value) && value != null;
        }
    }

    /// <summary>
    /// This stub has only two modes. MvvmCross's MvxBindingMode also has Default, OneTime and
    /// OneWayToSource, and its binding description carries a Mode that can override the target's
    /// default.
    /// </summary>
    public enum MvxBindingMode { TwoWay, OneWay }

    // What one binding joins: a target property name, a source path and an optional converter.
    public class MvxBindingDescription
    {
        public string TargetName { get; set; }
        public string SourcePath { get; set; }
        public IMvxValueConverter Converter { get; set; }

        public override string ToString()
        {
            return TargetName + " " + SourcePath;
        }
    }

    // Parses MvxBind text: "Target Path[, Converter=Name]; Target2 Path2".
    public static class MvxBindingDescriptionParser
    {
        public static List<MvxBindingDescription> Parse(string text)
        {
            var result = new List<MvxBindingDescription>();
            if (string.IsNullOrWhiteSpace(text))
                return result;
            foreach (var part in Split(text, ';'))
            {
                if (part.Trim().Length == 0)
                    continue;
                var pieces = Split(part, ',');
                var head = pieces[0].Trim();
                var space = head.IndexOfAny(new[] { ' ', '\t', '\r', '\n' });
                var description = new MvxBindingDescription
                {
                    TargetName = space < 0 ? head : head.Substring(0, space),
                    SourcePath = space < 0 ? "." : head.Substring(space + 1).Trim()
                };
                if (description.SourcePath.Length == 0)
                    description.SourcePath = ".";
                for (var i = 1; i < pieces.Count; i++)
                {
                    var eq = pieces[i].IndexOf('=');
                    if (eq < 0)
                        continue;
                    // Only the Converter key is read; any other key=value piece is skipped.
                    // MvvmCross's Swiss parser also honours keys such as ConverterParameter,
                    // FallbackValue and Mode.
                    if (pieces[i].Substring(0, eq).Trim() == "Converter")
                        description.Converter = FindConverter(Unquote(pieces[i].Substring(eq + 1).Trim()));
                }
                result.Add(description);
            }
            return result;
        }

        public static IMvxValueConverter FindConverter(string name)
        {
            IMvxValueConverterLookup lookup;
            if (MvxSafe.TryResolve(out lookup))
            {
                var converter = lookup.Find(name);
                if (converter != null)
                    return converter;
            }
            MvxTrace.Warning("Could not find named converter {0}", name);
            return null;
        }

        private static string Unquote(string value)
        {
            if (value.Length >= 2 && (value[0] == '\'' || value[0] == '"') && value[value.Length - 1] == value[0])
                return value.Substring(1, value.Length - 2);
            return value;
        }

        // Splits on the separator outside quotes and brackets.
        private static List<string> Split(string text, char separator)
        {
            var parts = new List<string>();
            var depth = 0;
            char quote = '\0';
            var start = 0;
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (quote != '\0') { if (c == quote) quote = '\0'; continue; }
                if (c == '\'' || c == '"') quote = c;
                else if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') depth--;
                else if (c == separator && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts;
        }
    }

    // Reflection helpers shared by sources and targets: the most derived member wins where "new" hides another.
    public static class MvxReflection
    {
        public static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0)
                    return p;
            }
            foreach (var i in type.GetInterfaces())
            {
                var p = i.GetProperty(name);
                if (p != null)
                    return p;
            }
            return null;
        }

        public static EventInfo FindEvent(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var e = t.GetEvent(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (e != null)
                    return e;
            }
            return null;
        }

        // Makes a value fit the target type: strings from anything, numbers and enums converted, null to the type's default.
        public static object MakeSafe(object value, Type targetType)
        {
            if (targetType == null || targetType == typeof(object))
                return value;
            var underlying = Nullable.GetUnderlyingType(targetType);
            if (value == null)
                return targetType.IsValueType && underlying == null ? Activator.CreateInstance(targetType) : null;
            if (targetType.IsInstanceOfType(value))
                return value;
            var type = underlying ?? targetType;
            try
            {
                if (type == typeof(string))
                    return value.ToString();
                if (type.IsEnum)
                    return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, value);
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                    return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                MvxTrace.Warning("Could not convert {0} to {1}: {2}", value, targetType, e.Message);
            }
            return value;
        }
    }

    // A dotted path ("A.B.C", "." for the whole data context) over a source object, re-read when any step raises PropertyChanged.
    public sealed class MvxSourcePath : IDisposable
    {
        private readonly string[] _steps;
        private readonly List<INotifyPropertyChanged> _subscribed = new List<INotifyPropertyChanged>();
        private readonly List<PropertyChangedEventHandler> _handlers = new List<PropertyChangedEventHandler>();
        private object _source;

        public MvxSourcePath(string path)
        {
            path = (path ?? ".").Trim();
            // The path is split on dots only, and FindProperty skips indexed properties. So
            // indexer steps such as Items[0], which MvvmCross source paths accept, resolve to
            // nothing here.
            _steps = path == "." || path.Length == 0
                ? new string[0]
                : path.Split('.').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
        }

        public event EventHandler Changed;

        public object Source
        {
            get { return _source; }
            set { _source = value; Subscribe(); }
        }

        public bool TryGetValue(out object value)
        {
            value = _source;
            for (var i = 0; i < _steps.Length; i++)
            {
                if (value == null)
                    return false;
                var property = MvxReflection.FindProperty(value.GetType(), _steps[i]);
                if (property == null || !property.CanRead)
                    return false;
                value = property.GetValue(value, null);
            }
            return true;
        }

        public Type LeafType
        {
            get
            {
                var leaf = LeafProperty();
                return leaf == null ? typeof(object) : leaf.Item2.PropertyType;
            }
        }

        public void SetValue(object value)
        {
            var leaf = LeafProperty();
            if (leaf == null || !leaf.Item2.CanWrite)
                return;
            leaf.Item2.SetValue(leaf.Item1, MvxReflection.MakeSafe(value, leaf.Item2.PropertyType), null);
        }

        private Tuple<object, PropertyInfo> LeafProperty()
        {
            if (_steps.Length == 0)
                return null;
            var owner = _source;
            for (var i = 0; i < _steps.Length - 1 && owner != null; i++)
            {
                var p = MvxReflection.FindProperty(owner.GetType(), _steps[i]);
                owner = p == null ? null : p.GetValue(owner, null);
            }
            if (owner == null)
                return null;
            var leaf = MvxReflection.FindProperty(owner.GetType(), _steps[_steps.Length - 1]);
            return leaf == null ? null : Tuple.Create(owner, leaf);
        }

        // Listens to every object along the path; a change at step i re-subscribes the steps after it.
        private void Subscribe()
        {
            Unsubscribe();
            var current = _source;
            for (var i = 0; i < _steps.Length && current != null; i++)
            {
                var step = _steps[i];
                var npc = current as INotifyPropertyChanged;
                if (npc != null)
                {
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == step)
                            OnStepChanged();
                    };
                    npc.PropertyChanged += handler;
                    _subscribed.Add(npc);
                    _handlers.Add(handler);
                }
                var p = MvxReflection.FindProperty(current.GetType(), step);
                current = p == null || !p.CanRead ? null : p.GetValue(current, null);
            }
        }

        private void OnStepChanged()
        {
            Subscribe();
            var handler = Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void Unsubscribe()
        {
            for (var i = 0; i < _subscribed.Count; i++)
                _subscribed[i].PropertyChanged -= _handlers[i];
            _subscribed.Clear();
            _handlers.Clear();
        }

        public void Dispose()
        {
            Unsubscribe();
            Changed = null;
            _source = null;
        }
    }

    public interface IMvxUpdateableBinding : IDisposable
    {
        object DataContext { get; set; }
    }

    // Joins a source path on the data context to a target binding: source changes flow to the target through the converter, target changes (two-way) flow back.
    public sealed class MvxFullBinding : IMvxUpdateableBinding
    {
        private readonly MvxBindingDescription _description;
        private readonly MvxSourcePath _source;
        private IMvxTargetBinding _target;
        private bool _updatingTarget;

        public MvxFullBinding(object target, MvxBindingDescription description)
        {
            _description = description;
            _source = new MvxSourcePath(description.SourcePath);
            _source.Changed += (s, e) => UpdateTarget();
            IMvxTargetBindingFactoryRegistry registry;
            if (!MvxSafe.TryResolve(out registry) || !registry.TryCreateBinding(target, description.TargetName, out _target))
            {
                MvxTrace.Warning("Failed to create target binding for {0} on {1}", description.TargetName, target == null ? "null" : target.GetType().Name);
                return;
            }
            // The direction of this binding comes only from the target's DefaultMode, because this
            // stub's description has no Mode field for a binding to override it.
            if (_target.DefaultMode == MvxBindingMode.TwoWay)
                _target.ValueChanged += OnTargetValueChanged;
        }

        public object DataContext
        {
            get { return _source.Source; }
            set
            {
                _source.Source = value;
                UpdateTarget();
            }
        }

        private void UpdateTarget()
        {
            object value;
            if (_target == null || !_source.TryGetValue(out value))
                return;
            if (_description.Converter != null)
            {
                try
                {
                    value = _description.Converter.Convert(value, _target.TargetType, null, CultureInfo.CurrentUICulture);
                }
                catch (Exception e)
                {
                    MvxTrace.Warning("Converter failed for {0}: {1}", _description, e.Message);
                    return;
                }
            }
            try
            {
                _updatingTarget = true;
                _target.SetValue(value);
            }
            catch (Exception e)
            {
                MvxTrace.Warning("Problem setting target {0}: {1}", _description, e.InnerException != null ? e.InnerException.Message : e.Message);
            }
            finally
            {
                _updatingTarget = false;
            }
        }

        private void OnTargetValueChanged(object sender, MvxTargetChangedEventArgs e)
        {
            if (_updatingTarget)
                return;
            try
            {
                var value = e.Value;
                if (_description.Converter != null)
                    value = _description.Converter.ConvertBack(value, _source.LeafType, null, CultureInfo.CurrentUICulture);
                _source.SetValue(value);
            }
            catch (Exception ex)
            {
                MvxTrace.Warning("Problem setting source {0}: {1}", _description, ex.Message);
            }
        }

        public void Dispose()
        {
            _source.Dispose();
            if (_target != null)
            {
                _target.ValueChanged -= OnTargetValueChanged;
                _target.Dispose();
                _target = null;
            }
        }
    }
}
