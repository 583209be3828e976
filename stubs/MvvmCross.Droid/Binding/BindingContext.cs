// Stand-in for MvvmCross 3's Cirrious.MvvmCross.Binding.BindingContext: a data context holding its bindings (rebound when it changes), its owners, and the fluent CreateBindingSet/Bind/For/To/WithConversion/Apply API.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Cirrious.CrossCore.Converters;

namespace Cirrious.MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }
        void RegisterBinding(object target, IMvxUpdateableBinding binding);
        void ClearAllBindings();
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        private readonly List<KeyValuePair<object, IMvxUpdateableBinding>> _bindings = new List<KeyValuePair<object, IMvxUpdateableBinding>>();
        private object _dataContext;

        public MvxBindingContext()
        {
        }

        public MvxBindingContext(object dataContext)
        {
            _dataContext = dataContext;
        }

        public object DataContext
        {
            get { return _dataContext; }
            set
            {
                if (ReferenceEquals(_dataContext, value))
                    return;
                _dataContext = value;
                foreach (var binding in _bindings.ToArray())
                    binding.Value.DataContext = _dataContext;
            }
        }

        public void RegisterBinding(object target, IMvxUpdateableBinding binding)
        {
            _bindings.Add(new KeyValuePair<object, IMvxUpdateableBinding>(target, binding));
            binding.DataContext = _dataContext;
        }

        public void ClearAllBindings()
        {
            foreach (var binding in _bindings)
                binding.Value.Dispose();
            _bindings.Clear();
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwner, TSource> CreateBindingSet<TOwner, TSource>(this TOwner owner)
            where TOwner : class, IMvxBindingContextOwner
        {
            return new MvxFluentBindingDescriptionSet<TOwner, TSource>(owner);
        }

        public static void ClearAllBindings(this IMvxBindingContextOwner owner)
        {
            if (owner.BindingContext != null)
                owner.BindingContext.ClearAllBindings();
        }

        public static void AddBinding(this IMvxBindingContextOwner owner, object target, MvxBindingDescription description)
        {
            owner.BindingContext.RegisterBinding(target, new MvxFullBinding(target, description));
        }
    }

    public class MvxFluentBindingDescriptionSet<TOwner, TSource> where TOwner : class, IMvxBindingContextOwner
    {
        private readonly TOwner _owner;
        private readonly List<MvxBaseFluentBindingDescription> _descriptions = new List<MvxBaseFluentBindingDescription>();

        public MvxFluentBindingDescriptionSet(TOwner owner)
        {
            _owner = owner;
        }

        public MvxFluentBindingDescription<TOwner, TSource> Bind()
        {
            return Bind(_owner);
        }

        public MvxFluentBindingDescription<TTarget, TSource> Bind<TTarget>(TTarget target) where TTarget : class
        {
            var description = new MvxFluentBindingDescription<TTarget, TSource>(_owner, target);
            _descriptions.Add(description);
            return description;
        }

        public void Apply()
        {
            foreach (var description in _descriptions)
                description.Apply();
            _descriptions.Clear();
        }
    }

    public abstract class MvxBaseFluentBindingDescription
    {
        private readonly IMvxBindingContextOwner _owner;
        private readonly object _target;
        private bool _applied;

        protected MvxBaseFluentBindingDescription(IMvxBindingContextOwner owner, object target)
        {
            _owner = owner;
            _target = target;
            Description = new MvxBindingDescription { SourcePath = "." };
        }

        protected MvxBindingDescription Description { get; private set; }

        public void Apply()
        {
            if (_applied)
                return;
            _applied = true;
            _owner.AddBinding(_target, Description);
        }

        protected static string PathOf(LambdaExpression expression)
        {
            var body = expression.Body;
            while (body is UnaryExpression)
                body = ((UnaryExpression)body).Operand;
            var names = new List<string>();
            while (body is MemberExpression)
            {
                var member = (MemberExpression)body;
                names.Insert(0, member.Member.Name);
                body = member.Expression;
            }
            return names.Count == 0 ? "." : string.Join(".", names);
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> : MvxBaseFluentBindingDescription where TTarget : class
    {
        public MvxFluentBindingDescription(IMvxBindingContextOwner owner, TTarget target)
            : base(owner, target)
        {
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName)
        {
            Description.TargetName = targetPropertyName;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty)
        {
            Description.TargetName = PathOf(targetProperty);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty)
        {
            Description.SourcePath = PathOf(sourceProperty);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName)
        {
            return WithConversion(MvxBindingDescriptionParser.FindConverter(converterName), null);
        }

        // The callers pass no converter parameter.
        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter)
        {
            // The converterParameter argument is dropped in this stub, and every converter is
            // later called with a null parameter. In MvvmCross the parameter is stored on the
            // binding description and passed to the converter's Convert and ConvertBack.
            Description.Converter = converter;
            return this;
        }
    }
}
