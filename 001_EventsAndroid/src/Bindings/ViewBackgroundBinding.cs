/*
 * Binds a Drawable to a view's background.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.Target;
using Java.Lang;

namespace Events.Android.Bindings
{
    internal sealed class ViewBackgroundBinding : MvxAndroidTargetBinding
    {
        public ViewBackgroundBinding(object target) : base(target) { }
        /// <summary>
        /// Any value that is not a Drawable, including null, becomes null through the as cast and
        /// clears the background.
        /// </summary>
        protected override void SetValueImpl(object target, object value)
        {
            ((View)Target).SetBackground(value as Drawable);
        }

        public override Type TargetType
        {
            get { return typeof(Drawable); }
        }
    }
}
