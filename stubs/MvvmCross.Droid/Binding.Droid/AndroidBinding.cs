// Stand-in for MvvmCross 3's Android binding (Cirrious.MvvmCross.Binding.Droid.*): BindingInflate through the host's LayoutInflater with a view factory that resolves Mvx tag names and applies each view's MvxBind, the binding context stack, and the standard Android target bindings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Bindings.Target;
using Cirrious.MvvmCross.Binding.Bindings.Target.Construction;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Target;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Cirrious.MvvmCross.Binding.Droid
{
    public interface IMvxViewTypeResolver
    {
        Type Resolve(string tagName);
    }

    // Layout tag → view type: "Abbrev.Name" through the abbreviations, a bare name in each view namespace, within the view assemblies.
    public class MvxViewTypeResolver : IMvxViewTypeResolver
    {
        private readonly IDictionary<string, string> _abbreviations;
        private readonly IList<string> _namespaces;
        private readonly IList<Assembly> _assemblies;
        private readonly Dictionary<string, Type> _cache = new Dictionary<string, Type>();

        public MvxViewTypeResolver(IDictionary<string, string> abbreviations, IList<string> namespaces, IList<Assembly> assemblies)
        {
            _abbreviations = abbreviations;
            _namespaces = namespaces;
            _assemblies = assemblies;
        }

        public Type Resolve(string tagName)
        {
            lock (_cache)
            {
                Type type;
                if (_cache.TryGetValue(tagName, out type))
                    return type;
                var candidates = new List<string>();
                var dot = tagName.LastIndexOf('.');
                string expanded;
                if (dot > 0 && _abbreviations.TryGetValue(tagName.Substring(0, dot), out expanded))
                    candidates.Add(expanded + tagName.Substring(dot));
                if (dot < 0)
                    candidates.AddRange(_namespaces.Select(n => n + "." + tagName));
                candidates.Add(tagName);
                type = candidates.Select(Find).FirstOrDefault(t => t != null);
                _cache[tagName] = type;
                return type;
            }
        }

        private Type Find(string fullName)
        {
            foreach (var assembly in _assemblies.Distinct())
            {
                var type = assembly.GetType(fullName, false, true);
                if (type != null && typeof(View).IsAssignableFrom(type))
                    return type;
            }
            return null;
        }
    }

    // The inflater's view factory during BindingInflate: creates each view (resolving Mvx tag names) and binds its MvxBind text to the context.
    public class MvxBindingLayoutInflaterFactory : Java.Lang.Object, LayoutInflater.IFactory
    {
        private readonly IMvxBindingContext _context;

        public MvxBindingLayoutInflaterFactory(IMvxBindingContext context)
        {
            _context = context;
        }

        public View OnCreateView(string name, Context context, IAttributeSet attrs)
        {
            IMvxViewTypeResolver resolver;
            var type = MvxSafe.TryResolve(out resolver) ? resolver.Resolve(name) : null;
            var view = LayoutInflater.CreateViewFromTag(type != null ? type.FullName : name, context, attrs);
            if (view == null)
                return null;
            var text = attrs.GetAttributeValue(null, "MvxBind");
            if (!string.IsNullOrWhiteSpace(text))
            {
                foreach (var description in MvxBindingDescriptionParser.Parse(text))
                    _context.RegisterBinding(view, new MvxFullBinding(view, description));
            }
            return view;
        }
    }

    public static class MvxAndroidBindingContextHelpers
    {
        [ThreadStatic]
        private static Stack<IMvxAndroidBindingContext> _stack;

        internal static Stack<IMvxAndroidBindingContext> Stack
        {
            get { return _stack ?? (_stack = new Stack<IMvxAndroidBindingContext>()); }
        }

        // The binding context pushed by the innermost MvxBindingContextStackRegistration (or BindingInflate).
        public static IMvxAndroidBindingContext Current()
        {
            return Stack.Count == 0 ? null : Stack.Peek();
        }

        // The attribute's value on a view's layout element: an @layout/x (or @+id, @drawable...) reference gives its id.
        public static int ReadResourceId(IAttributeSet attrs, string name)
        {
            var value = attrs == null ? null : attrs.GetAttributeValue(null, name);
            if (string.IsNullOrEmpty(value))
                return 0;
            var id = attrs.GetAttributeResourceValue(null, name, 0);
            if (id != 0)
                return id;
            int number;
            return int.TryParse(value, out number) ? number : 0;
        }
    }

    // The bindings the layouts use that reflection alone does not give: two-way text, visibility from ViewStates or bool,
    // a click that keeps the view enabled as its command can execute.
    public static class MvxAndroidTargetBindings
    {
        /// <summary>
        /// Only the Text, Visibility and Click targets are registered in this stub, while
        /// MvvmCross's own Android binding builder also registers many more custom targets, among
        /// them Visible and Checked, which have no custom binding here.
        /// </summary>
        public static void Register(IMvxTargetBindingFactoryRegistry registry)
        {
            registry.RegisterCustomBindingFactory<TextView>("Text", v => new MvxTextViewTextTargetBinding(v));
            registry.RegisterCustomBindingFactory<View>("Visibility", v => new MvxViewVisibleTargetBinding(v));
            registry.RegisterCustomBindingFactory<View>("Click", v => new MvxViewClickBinding(v));
        }
    }
}

namespace Cirrious.MvvmCross.Binding.Droid.Target
{
    public abstract class MvxAndroidTargetBinding : MvxConvertingTargetBinding
    {
        protected MvxAndroidTargetBinding(object target)
            : base(target)
        {
        }
    }

    public class MvxTextViewTextTargetBinding : MvxAndroidTargetBinding
    {
        private readonly TextView _view;

        public MvxTextViewTextTargetBinding(TextView view)
            : base(view)
        {
            _view = view;
            if (view is EditText)
                view.TextChanged += OnTextChanged;
        }

        public override Type TargetType
        {
            get { return typeof(string); }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return _view is EditText ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay; }
        }

        protected override void SetValueImpl(object target, object value)
        {
            var text = (string)value ?? string.Empty;
            if (((TextView)target).Text != text)
                ((TextView)target).Text = text;
        }

        private void OnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            FireValueChanged(_view.Text);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (_view is EditText)
                _view.TextChanged -= OnTextChanged;
            base.Dispose(isDisposing);
        }
    }

    // "Click" executes the command, and keeps the view's Enabled in step with the command's CanExecute: when it is set
    // (no command: disabled) and on each CanExecuteChanged.
    public class MvxViewClickBinding : MvxEventTargetBinding
    {
        private readonly View _view;
        private ICommand _command;

        public MvxViewClickBinding(View view)
            : base(view, typeof(View).GetEvent("Click"))
        {
            _view = view;
        }

        public override void SetValue(object value)
        {
            base.SetValue(value);
            if (_command != null)
                _command.CanExecuteChanged -= OnCanExecuteChanged;
            _command = value as ICommand;
            if (_command != null)
                _command.CanExecuteChanged += OnCanExecuteChanged;
            OnCanExecuteChanged(this, EventArgs.Empty);
        }

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            _view.Enabled = _command != null && _command.CanExecute(null);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (_command != null)
                _command.CanExecuteChanged -= OnCanExecuteChanged;
            base.Dispose(isDisposing);
        }
    }

    // "Visibility" takes ViewStates, or a bool: true shows the view, false hides it (Gone).
    public class MvxViewVisibleTargetBinding : MvxAndroidTargetBinding
    {
        public MvxViewVisibleTargetBinding(View view)
            : base(view)
        {
        }

        public override Type TargetType
        {
            get { return typeof(object); }
        }

        protected override void SetValueImpl(object target, object value)
        {
            ((View)target).Visibility = value is ViewStates ? (ViewStates)value
                : value is bool && (bool)value ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}

namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    public interface IMvxLayoutInflater
    {
        LayoutInflater LayoutInflater { get; }
    }
}

namespace Cirrious.MvvmCross.Binding.Droid.BindingContext
{
    public interface IMvxAndroidBindingContext : IMvxBindingContext, IMvxLayoutInflater
    {
        View BindingInflate(int resourceId, ViewGroup viewGroup);
        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
    }

    // Hands on the inflater it was given.
    public class MvxSimpleLayoutInflater : IMvxLayoutInflater
    {
        public MvxSimpleLayoutInflater(LayoutInflater layoutInflater)
        {
            LayoutInflater = layoutInflater;
        }

        public LayoutInflater LayoutInflater { get; private set; }
    }

    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        private readonly Context _droidContext;
        private readonly IMvxLayoutInflater _layoutInflater;

        public MvxAndroidBindingContext(Context droidContext, IMvxLayoutInflater layoutInflater, object source = null)
            : base(source)
        {
            _droidContext = droidContext;
            _layoutInflater = layoutInflater;
        }

        public LayoutInflater LayoutInflater
        {
            get
            {
                var inflater = _layoutInflater == null ? null : _layoutInflater.LayoutInflater;
                return inflater ?? LayoutInflater.From(_droidContext);
            }
        }

        public virtual View BindingInflate(int resourceId, ViewGroup viewGroup)
        {
            return BindingInflate(resourceId, viewGroup, viewGroup != null);
        }

        // Inflates with a clone of the inflater whose factory binds every MvxBind; this context is the current one meanwhile.
        public virtual View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            var source = LayoutInflater;
            var inflater = source.CloneInContext(source.Context ?? _droidContext);
            inflater.Factory = new MvxBindingLayoutInflaterFactory(this);
            using (new MvxBindingContextStackRegistration<IMvxAndroidBindingContext>(this))
                return inflater.Inflate(resourceId, viewGroup, attachToRoot);
        }
    }

    // Makes the context current (for adapters and list views created meanwhile) until disposed.
    public class MvxBindingContextStackRegistration<TBindingContext> : IDisposable
        where TBindingContext : class, IMvxBindingContext
    {
        private readonly IMvxAndroidBindingContext _context;

        public MvxBindingContextStackRegistration(TBindingContext context)
        {
            _context = context as IMvxAndroidBindingContext;
            MvxAndroidBindingContextHelpers.Stack.Push(_context);
        }

        public void Dispose()
        {
            var stack = MvxAndroidBindingContextHelpers.Stack;
            if (stack.Count > 0 && stack.Peek() == _context)
                stack.Pop();
        }
    }

    public static class MvxAndroidBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            return ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup);
        }

        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            return ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup, attachToRoot);
        }
    }
}
