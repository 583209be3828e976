// Stand-in for MvvmCross 3's target bindings (Cirrious.MvvmCross.Binding.Bindings.Target[.Construction]): the target binding contract, property and event (command) targets found by reflection, and the registry of named custom factories.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;

namespace Cirrious.MvvmCross.Binding.Bindings.Target
{
    public class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    public interface IMvxTargetBinding : IDisposable
    {
        Type TargetType { get; }
        MvxBindingMode DefaultMode { get; }
        void SetValue(object value);
        event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
    }

    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target)
        {
            Target = target;
        }

        protected object Target { get; private set; }

        public abstract Type TargetType { get; }

        public virtual MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        public abstract void SetValue(object value);

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        protected void FireValueChanged(object newValue)
        {
            var handler = ValueChanged;
            if (handler != null)
                handler(this, new MvxTargetChangedEventArgs(newValue));
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            ValueChanged = null;
        }
    }

    // Converts the value to the target type and applies it on the main thread through SetValueImpl.
    public abstract class MvxConvertingTargetBinding : MvxTargetBinding
    {
        protected MvxConvertingTargetBinding(object target)
            : base(target)
        {
        }

        public override void SetValue(object value)
        {
            var target = Target;
            if (target == null)
                return;
            var safe = MvxReflection.MakeSafe(value, TargetType);
            IMvxMainThreadDispatcher dispatcher;
            if (MvxSafe.TryResolve(out dispatcher))
                dispatcher.RequestMainThreadAction(() => SetValueImpl(target, safe));
            else
                SetValueImpl(target, safe);
        }

        protected abstract void SetValueImpl(object target, object value);
    }

    // A public property found by reflection; two-way when the target has a "<Name>Changed" event.
    public class MvxPropertyInfoTargetBinding : MvxConvertingTargetBinding
    {
        private readonly PropertyInfo _property;
        private readonly EventInfo _changed;
        private readonly Delegate _handler;

        public MvxPropertyInfoTargetBinding(object target, PropertyInfo property)
            : base(target)
        {
            _property = property;
            _changed = MvxReflection.FindEvent(target.GetType(), property.Name + "Changed");
            if (_changed != null)
            {
                _handler = MvxEventTargetBinding.CreateHandler(_changed, this, "OnTargetChanged");
                if (_handler != null)
                    _changed.AddEventHandler(target, _handler);
            }
        }

        public override Type TargetType
        {
            get { return _property.PropertyType; }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return _handler != null ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay; }
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (_property.CanWrite)
                _property.SetValue(target, value, null);
        }

        public void OnTargetChanged(object sender, EventArgs args)
        {
            FireValueChanged(_property.GetValue(Target, null));
        }

        protected override void Dispose(bool isDisposing)
        {
            if (_handler != null && Target != null)
                _changed.RemoveEventHandler(Target, _handler);
            base.Dispose(isDisposing);
        }
    }

    // An event on the target (Click, LongClick...) that executes the bound ICommand.
    public class MvxEventTargetBinding : MvxTargetBinding
    {
        private readonly EventInfo _event;
        private readonly Delegate _handler;
        private ICommand _command;

        public MvxEventTargetBinding(object target, EventInfo eventInfo)
            : base(target)
        {
            _event = eventInfo;
            _handler = CreateHandler(eventInfo, this, "OnEvent");
            if (_handler != null)
                _event.AddEventHandler(target, _handler);
        }

        public override Type TargetType
        {
            get { return typeof(ICommand); }
        }

        public override void SetValue(object value)
        {
            _command = value as ICommand;
        }

        public void OnEvent(object sender, EventArgs args)
        {
            var command = _command;
            if (command != null && command.CanExecute(null))
                command.Execute(null);
        }

        // Binds an (object, EventArgs) method to the event's own delegate type.
        internal static Delegate CreateHandler(EventInfo eventInfo, object owner, string methodName)
        {
            try
            {
                return Delegate.CreateDelegate(eventInfo.EventHandlerType, owner, owner.GetType().GetMethod(methodName));
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (_handler != null && Target != null)
                _event.RemoveEventHandler(Target, _handler);
            base.Dispose(isDisposing);
        }
    }
}

namespace Cirrious.MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry
    {
        void RegisterCustomBindingFactory<TView>(string customName, Func<TView, IMvxTargetBinding> creator) where TView : class;
        bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding);
    }

    // Named factories by target type (the most derived type wins, then the latest registration), then a public property, then an event.
    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        private readonly List<KeyValuePair<Type, KeyValuePair<string, Func<object, IMvxTargetBinding>>>> _factories =
            new List<KeyValuePair<Type, KeyValuePair<string, Func<object, IMvxTargetBinding>>>>();

        public void RegisterCustomBindingFactory<TView>(string customName, Func<TView, IMvxTargetBinding> creator) where TView : class
        {
            _factories.Add(new KeyValuePair<Type, KeyValuePair<string, Func<object, IMvxTargetBinding>>>(
                typeof(TView), new KeyValuePair<string, Func<object, IMvxTargetBinding>>(customName, o => creator((TView)o))));
        }

        public bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding)
        {
            binding = null;
            if (target == null || string.IsNullOrEmpty(targetName))
                return false;
            for (var type = target.GetType(); type != null && binding == null; type = type.BaseType)
            {
                for (var i = _factories.Count - 1; i >= 0; i--)
                {
                    var entry = _factories[i];
                    if (entry.Value.Key == targetName && (entry.Key == type || (entry.Key.IsInterface && entry.Key.IsAssignableFrom(type))))
                    {
                        binding = entry.Value.Value(target);
                        break;
                    }
                }
            }
            if (binding != null)
                return true;
            var property = MvxReflection.FindProperty(target.GetType(), targetName);
            if (property != null)
            {
                binding = new MvxPropertyInfoTargetBinding(target, property);
                return true;
            }
            var eventInfo = MvxReflection.FindEvent(target.GetType(), targetName);
            if (eventInfo != null)
            {
                binding = new MvxEventTargetBinding(target, eventInfo);
                return true;
            }
            return false;
        }
    }
}
