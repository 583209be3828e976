/*
 * Registers the app's custom binding property names with the MvvmCross target binding registry.
 * Each name maps to a factory that builds a new binding for the view being bound. Configure has to
 * run before any layout that uses these names is bound.
 */
using Android.Graphics.Drawables;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.Bindings.Target.Construction;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Target;
using Cirrious.MvvmCross.Platform;

namespace Events.Android.Bindings
{
    internal sealed class ViewBindingConfiguration
    {
        private readonly IMvxTargetBindingFactoryRegistry _registry;

        public ViewBindingConfiguration(IMvxTargetBindingFactoryRegistry registry)
        {
            _registry = registry;
        }

        public void Configure()
        {
            // The generic argument limits each name to views of that type: the first two names
            // apply to TextView and the next three to any View.
            _registry.RegisterCustomBindingFactory<TextView>("TextColorStates", v => new TextColorStateListBinding(v));
            _registry.RegisterCustomBindingFactory<TextView>("Typeface", v => new TextViewTypefaceBinding(v));
            _registry.RegisterCustomBindingFactory<View>("Background", v => new ViewBackgroundBinding(v));
            _registry.RegisterCustomBindingFactory<View>("AnimatedVisibility", v => new ViewVisibilityWithAnimation(v));
            _registry.RegisterCustomBindingFactory<View>("BackgroundName", v => new BackgroundNameBinding(v));

            // MaxWidth and MaxHeight share one binding class and differ only in the Size argument.
            _registry.RegisterCustomBindingFactory<ImageView>("MaxWidth", v => new ImageViewMaxSizeBinding(v, ImageViewMaxSizeBinding.Size.Width));
            _registry.RegisterCustomBindingFactory<ImageView>("MaxHeight", v => new ImageViewMaxSizeBinding(v, ImageViewMaxSizeBinding.Size.Height));
        }
    }
}
