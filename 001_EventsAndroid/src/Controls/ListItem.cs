/*
 * A RelativeLayout row that runs TouchCommand when it becomes pressed and UntouchCommand
 * otherwise, passing itself as the parameter. Preserve stops the linker from removing it.
 */
namespace Events.Android.Controls {
    using System;
    using System.Windows.Input;
    using global::Android.Content;
    using global::Android.Runtime;
    using global::Android.Util;
    using global::Android.Widget;

    [Preserve]
    public class ListItem : RelativeLayout {
        /// <summary>
        /// Used by the Xamarin runtime to wrap an existing Java instance.
        /// </summary>
        protected ListItem(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) {
        }
        public ListItem(Context context)
            : base(context) {
        }
        public ListItem(Context context, IAttributeSet attrs)
            : base(context, attrs) {
        }
        public ListItem(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle) {
        }
        public ICommand TouchCommand { get; set; }

        public ICommand UntouchCommand { get; set; }
        void SetTouched(bool isTouched) {
        }

        protected override void DrawableStateChanged() {
            base.DrawableStateChanged();
            // DrawableStateChanged fires on any drawable state change, such as focus or selection,
            // so UntouchCommand can run several times with no press in between.
            var task = Pressed ? TouchCommand : UntouchCommand;
            if (task != null)
                task.Execute(this);
        }
    }
}
