/*
 * Binds the name of a color resource to a TextView's text color. The color is loaded as a
 * ColorStateList, so it can differ by view state, such as pressed or selected.
 */
using System;
using Android.Content.Res;
using Android.Widget;
using Cirrious.MvvmCross.Binding.Droid.Target;

namespace Events.Android.Bindings
{
    internal sealed class TextColorStateListBinding : MvxAndroidTargetBinding
    {
        public TextColorStateListBinding(TextView view) : base(view) { }

        private TextView TargetView
        {
            get { return (TextView)Target; }
        }

        public override Type TargetType { get { return typeof(string); } }

        private Resources Resources
        {
            get { return TargetView.Context.Resources; }
        }

        protected override void SetValueImpl(object target, object value)
        {
            // The name is resolved among the color resources of the app's package, and the lookup
            // runs again on every value change.
            var id = Resources.GetIdentifier((string)value, "color", TargetView.Context.PackageName);
            using (var list = Resources.GetColorStateList(id))
            {
                TargetView.SetTextColor(list);
            }
        }
    }
}
