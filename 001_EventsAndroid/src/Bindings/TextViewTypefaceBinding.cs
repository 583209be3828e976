/*
 * Binds a string to a TextView's typeface: it asks IAndroidTypefaceManager for the typeface
 * matching the string and applies it in normal style.
 */
using System;
using Android.Content.Res;
using Android.Graphics;
using Android.Widget;
using Cirrious.MvvmCross.Binding.Droid.Target;
using Events.Android.Services;
using Cirrious.CrossCore;

namespace Events.Android.Bindings
{
    internal sealed class TextViewTypefaceBinding : MvxAndroidTargetBinding
    {
        /// <summary>
        /// Resolved from the Mvx container when the binding is constructed, so the manager has to
        /// be registered before any view using this binding is bound.
        /// </summary>
        private readonly IAndroidTypefaceManager _typefaceManager = Mvx.Resolve<IAndroidTypefaceManager>();

        public TextViewTypefaceBinding(object target)
            : base(target)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            var view = (TextView)Target;
            var text = (string)value;
            view.SetTypeface(_typefaceManager.GetTypeface(text), TypefaceStyle.Normal);
        }

        public override Type TargetType { get { return typeof(string); } }
    }
}
