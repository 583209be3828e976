/*
 * An MvxListView that layout XML can name through its registered Java class, built by passing a
 * null adapter to the base constructor.
 */
using Android.Content;
using Android.Util;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Events.Android.Controls
{
    [global::Android.Runtime.Register("events.android.controls.MvxNoAdapterListView")]
    internal sealed class MvxNoAdapterListView : MvxListView
    {
        public MvxNoAdapterListView(Context context, IAttributeSet attrs)
            : base(context, attrs, null)  // pass null as adapter for constructor..
        {
        }
    }
}
