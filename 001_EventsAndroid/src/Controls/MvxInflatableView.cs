/*
 * A FrameLayout that inflates an MvvmCross layout into itself and owns the binding context for it.
 * DataContext reaches the bindings only while the view is attached to a window; when set while
 * detached, the value is cached and the live context is cleared. Attaching restores the cached
 * value, and detaching moves the current value back into the cache, so bindings stay active only
 * while the view is on screen.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Events.Android.Controls
{
    /// <summary>
    /// MVX based on FrameLayout inflatable view class. To replace it with view use SetContentView extension.
    /// </summary>
    [Register("events.android.controls.MvxInflatableView")]
    internal sealed class MvxInflatableView : FrameLayout, IMvxBindingContextOwner, IInflatable<MvxInflatableView>
    {
        private readonly IMvxAndroidBindingContext _bindingContext;
        private object _cachedDataContext;
        private bool _isAttachedToWindow;

        public MvxInflatableView(Context context, IMvxLayoutInflater layoutInflater, object dataContext)
            : base(context)
        {
            this._bindingContext = new MvxAndroidBindingContext(context, layoutInflater, dataContext);
        }

        public IMvxBindingContext BindingContext
        {
            get { return this._bindingContext; }
            set { throw new InvalidOperationException("BindingContext is readonly"); }
        }

        private IMvxAndroidBindingContext AndroidBindingContext
        {
            get { return this._bindingContext; }
        }

        /// <summary>
        /// Inflates the layout with this view as its parent and attaches it, returning this so
        /// inflation can be chained onto construction.
        /// </summary>
        public MvxInflatableView Inflate(int resourceId)
        {
            this.AndroidBindingContext.BindingInflate(resourceId, this, true);
            return this;
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            _isAttachedToWindow = true;
            // Restores the cached value only if no live context was set in the meantime, so a
            // newer value is not overwritten.
            if (_cachedDataContext != null && DataContext == null) {
                DataContext = _cachedDataContext;
            }
        }

        protected override void OnDetachedFromWindow()
        {
            // The getter reads the live context, so saving must come before clearing; reversing
            // the order would cache null and lose the data on reattach.
            _cachedDataContext = DataContext;
            DataContext = null;

            base.OnDetachedFromWindow();
            _isAttachedToWindow = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                // Drops the bindings and the cached data object only on explicit disposal.
                this.ClearAllBindings();
                _cachedDataContext = null;
            }

            base.Dispose(disposing);
        }

        public object DataContext
        {
            get { return _bindingContext.DataContext; }
            set {
                if (_isAttachedToWindow) {
                    _bindingContext.DataContext = value;
                } else {
                    _cachedDataContext = value;
                    if (_bindingContext.DataContext != null) {
                        
                        _bindingContext.DataContext = null;
                    }
                }    
            }
        }
    }

}
