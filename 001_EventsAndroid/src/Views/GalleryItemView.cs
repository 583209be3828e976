/*
 * A fragment that shows one gallery image with an optional description, loading the bitmap from a
 * URL through the MvvmCross image helper. NewInstance stores the URL and description in the
 * argument bundle, and OnCreate reads them back, so both survive when the fragment is recreated.
 * OnCreateView starts the load and shows a spinner. When the bitmap arrives it is displayed and
 * scaled with a matrix so that it covers the view; if the view has no height yet, the scaling
 * waits until layout. Dispose unhooks and releases the helper and the views.
 */
using Android.Support.V4.App;
using Android.Views;
using Cirrious.CrossCore.Platform;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.CrossCore.Core;
using Android.Views.Animations;
using Android.Graphics.Drawables;
using Cirrious.CrossCore;
using Events.ViewModels;
using System;
using View = Android.Views.View;

namespace Events.Android.Views
{
    internal sealed class GalleryItemView : Fragment, IMvxBindingContextOwner
    {
        const string KeyUrl = "Events.Android.Views.GalleryItemView#url";
        const string KeyDescription = "Events.Android.Views.GalleryItemView#description";

        /// <summary>
        /// Runs an action once, on the next global layout of an ImageView, then removes itself and
        /// disposes its Java peer.
        /// </summary>
        private class OnViewGlobalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
        {
            private readonly ImageView _view;
            private readonly Action<ImageView> _action;

            public OnViewGlobalLayoutListener(ImageView view, Action<ImageView> action)
            {
                _view = view;
                _action = action;
            }

            public void OnGlobalLayout()
            {
                // The listener removes itself before invoking the action, so the action can
                // register a fresh listener without this one firing again.
                _view.ViewTreeObserver.SafeRemoveOnGlobalLayoutListener(this);
                _action.Invoke(_view);
                
                Dispose();
            }
        }

        string _url;
        string _description;
        bool _disposed;
        ProgressBar _progressView;
        IMvxImageHelper<Bitmap> _imageHelper;
        ImageView _image;
        public IMvxBindingContext BindingContext { get; set; }

        public GalleryItemView ()
        {
        }

        public static GalleryItemView NewInstance (GalleryItem model, IMvxBindingContext bindingContext)
        {
            var frag = new GalleryItemView ();
            // The binding context is not stored in the bundle, so after recreation OnCreateView
            // builds a new one.
            frag.BindingContext = bindingContext;

            Bundle args = new Bundle ();
            args.PutString (KeyUrl, model.ImageUrl);
            args.PutString (KeyDescription, model.ImageDescription);
            frag.Arguments = args;

            return frag;
        }

        public override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate (savedInstanceState);

            _url = Arguments.GetString (KeyUrl);
            _description = Arguments.GetString (KeyDescription);
            _imageHelper = Mvx.Resolve<IMvxImageHelper <Bitmap>> ();
        }

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // BindingContext is null when the fragment was built without NewInstance, for example
            // when the system recreates it.
            if (BindingContext == null) {
                BindingContext = new MvxAndroidBindingContext (Activity, new MvxSimpleLayoutInflater (inflater));
            }

            var view = this.BindingInflate (Resource.Layout.gallery_list_item, null, false);

            _image = view.FindViewById<ImageView> (Resource.Id.ImageView);

            if (!string.IsNullOrWhiteSpace (_description)) {
                view.FindViewById<TextView> (Resource.Id.textDescription).Text = _description;
            } else {
                // With no description, the text view and the share bar are left without
                // backgrounds.
                view.FindViewById<TextView> (Resource.Id.textDescription).SetBackground (null);
                view.FindViewById (Resource.Id.socialshareLinearLayout).SetBackground (null);
            }
            
            _progressView = view.FindViewById<ProgressBar> (Resource.Id.ProgressBar);
            _progressView.Visibility = ViewStates.Visible;
            _progressView.Indeterminate = true;

            // The handler is subscribed before ImageUrl is set, so the result of that load reaches
            // OnImageChanged.
            _imageHelper.ImageChanged += OnImageChanged;

            _imageHelper.ImageUrl = _url;
            
            return view;
        }

        private void OnImageChanged(object sender, MvxValueEventArgs<Bitmap> e)
        {
            // A null bitmap is ignored, and the spinner stays visible.
            if (e.Value != null)
            {
                _image.SetImageBitmap(e.Value);
                _progressView.Visibility = ViewStates.Gone;

                UpdateImageMatrix(_image);
            }
        }

        private void UpdateImageMatrix(ImageView imageView)
        {
            // Before layout the view's height is 0, so the computation waits for the next global
            // layout and then runs again.
            if (imageView.Height > 0)
            {
                var bitmap = (imageView.Drawable as BitmapDrawable).Bitmap;
                if (bitmap != null && bitmap.Height > 0 && bitmap.Width > 0)
                {
                    float picHeight = bitmap.Height;
                    float picWidth = bitmap.Width;
                    float screenHeight = imageView.Height;
                    float screenWidth = imageView.Width;

                    // Compares the aspect angles. The result is true when the bitmap is relatively
                    // taller than the view, and then the width is matched; otherwise the height is
                    // matched, so the image always covers the view. Example: a 1000x500 bitmap in
                    // a 400x800 view gives 0.46 against 1.11, so stretch is 800/500 = 1.6. The
                    // scaled width is then 1600, dx is -1200 and tx is -600, which centres the
                    // overflow horizontally.
                    bool isHorizontal = Math.Atan2(picHeight, picWidth) > Math.Atan2(screenHeight, screenWidth);
                    float stretch = isHorizontal ? screenWidth/picWidth : screenHeight/picHeight;

                    float dy = screenHeight - picHeight*stretch;
                    float dx = screenWidth - picWidth*stretch;

                    // Only horizontal overflow is centred, and vertical overflow keeps the top
                    // edge in place. For example, a 500x1000 bitmap in a 400x400 view is scaled by
                    // 0.8 to 800 pixels tall, and ty stays 0.
                    float ty = dy > 0 ? dy/2 : 0;
                    float tx = dx < 0 ? dx/2 : 0;

                    using (Matrix matrix = new Matrix())
                    {
                        matrix.SetScale(stretch, stretch);
                        matrix.PostTranslate(tx, ty);
                        imageView.ImageMatrix = matrix;
                    }
                }
            }
            else
            {
                imageView.ViewTreeObserver.AddOnGlobalLayoutListener(new OnViewGlobalLayoutListener(imageView, v =>
                {
                    UpdateImageMatrix(v);
                }));
            }
        }

        protected override void Dispose (bool disposing)
        {
            // The flag makes any later Dispose call skip the cleanup.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Managed objects are released only when disposing is true, and their
                    // references are cleared afterwards.
                    _imageHelper.ImageChanged -= OnImageChanged;
                    _imageHelper.Dispose();
                    _image.Dispose();
                    _progressView.Dispose();

                    _imageHelper = null;
                    _image = null;
                    _progressView = null;
                }
                _disposed = true;
            }

            base.Dispose (disposing);
        }

    }
}
