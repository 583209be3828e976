/*
 * Binds the name of a drawable resource to a view's background.
 */
using System;
using Android.Content;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.Target;
using Events.Android.Services;
using Cirrious.CrossCore;

namespace Events.Android.Bindings
{
    sealed class BackgroundNameBinding : MvxAndroidTargetBinding
    {

        public BackgroundNameBinding(View view)
            : base(view)
        {

        }

        public override Type TargetType { get { return typeof(string); } }

        protected override void SetValueImpl(object target, object value)
        {
            var view = (View)target;
            var text = (string)value;
            // The name is looked up as a drawable in the app's own package. An unknown name yields
            // id 0, and passing 0 to SetBackgroundResource removes the background.
            var resourceid = view.Context.Resources.GetIdentifier(text, "drawable", view.Context.PackageName);
            view.SetBackgroundResource(resourceid);
        }

    }
}
