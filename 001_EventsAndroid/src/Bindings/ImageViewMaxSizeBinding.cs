/*
 * Binds an int pixel value to an ImageView's maximum width or height. The Size passed to the
 * constructor fixes which one, so a single class serves both the MaxWidth and MaxHeight bindings.
 */
using System;
using Android.Widget;
using Cirrious.MvvmCross.Binding.Droid.Target;
using Java.Lang;

namespace Events.Android.Bindings
{
    internal sealed class ImageViewMaxSizeBinding : MvxAndroidTargetBinding
    {
        private readonly Size _size;

        public ImageViewMaxSizeBinding(ImageView view, Size size)
            : base(view)
        {
                _size = size;
        }

        public override Type TargetType
        {
            get { return typeof(int); }
        }

        protected override void SetValueImpl(object t, object v)
        {
            var imageView = (ImageView)t;
            var pixels = (int)v;

            // Each binding sets only its own dimension and leaves the other limit as it was.
            if (_size == Size.Height)
            {
                imageView.SetMaxHeight(pixels);
            }
            else if (_size == Size.Width)
            {
                imageView.SetMaxWidth(pixels);
            }
        }

        public enum Size
        {
            Width,
            Height
        }
    }
}
