/*
 * Base for target bindings that work with a typed view and value: it reports TValue as the target
 * type and casts the target and incoming value before handing them to Apply.
 */
using System;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.Target;

namespace Events.Android.Bindings
{
    internal abstract class GenericViewBinding<TValue, TView> : MvxAndroidTargetBinding where TView : View
    {
        protected GenericViewBinding(TView view)
            : base(view)
        {
        }

        public override Type TargetType
        {
            get { return typeof(TValue); }
        }

        /// <summary>
        /// Sealed so that subclasses implement only Apply; a target or value of the wrong type
        /// fails here with a cast exception.
        /// </summary>
        protected sealed override void SetValueImpl(object target, object obj)
        {
            Apply((TView)target, (TValue)obj);
        }

        protected abstract void Apply(TView view, TValue value);
    }
}
