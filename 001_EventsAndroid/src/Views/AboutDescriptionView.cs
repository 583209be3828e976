/*
 * Shows an about page as a fragment. CreateView inflates a bound layout and keeps references to a
 * web view and a background image view. OnResume fills both from the view model each time the
 * fragment resumes, and OnDestroy disposes them. The background is decoded from an image file when
 * the view model reports one exists, and otherwise comes from a bundled drawable. The HTML is
 * loaded with the app's asset folder as its base URL.
 */
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Events.ViewModels;

namespace Events.Android.Views
{
    [Register ("events.android.views.AboutDescriptionView")]
    internal sealed class AboutDescriptionView : BaseFragmentView<AboutDescriptionViewModel>
    {
        private WebView _webView;
        private ImageView _backgroundView;

        protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
        {
            // Inflated with no parent and without attaching, because the fragment host attaches
            // the returned view itself.
            var view = bindingContext.BindingInflate(Resource.Layout.AboutDescriptionView, null, false);
            _webView = view.FindViewById<WebView>(Resource.Id.WebView);
            _backgroundView = view.FindViewById<ImageView>(Resource.Id.BackgroundImageView);

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Потому что когда темный фон пробразнчого цвета - вылезает белый фон.
            _webView.SetBackgroundColor(Color.Transparent);

            // Content is set on every resume, not only once, so changes to the view model's HTML
            // or background since the last pause are shown.
            SetupContent();
        }

        public override void OnDestroy()
        {
            base.OnDestroy ();

            // The null checks cover a fragment destroyed before CreateView assigned these fields.
            if (_webView != null)
            {
                _webView.Dispose ();
                _webView = null;
            }

            if (_backgroundView != null)
            {
                _backgroundView.Dispose ();
                _backgroundView = null;
            }
        }

        private void SetupContent()
        {
            // With no view model bound yet, the views keep whatever they showed before.
            if (ViewModel != null)
            {
                if (ViewModel.BackgroundImageResource.Exists)
                {
                    // The using block disposes the managed bitmap wrapper once the image view has
                    // been given the bitmap.
                    using (var backgroundBitmap = BitmapFactory.DecodeFile (ViewModel.BackgroundImageResource.Name))
                    {
                        _backgroundView.SetImageBitmap (backgroundBitmap);
                    }
                }
                else
                {
                    _backgroundView.SetImageResource (Resource.Drawable.default_image);
                }

                var content = ViewModel.HtmlContent;
                var settings = _webView.Settings;

                settings.JavaScriptEnabled = true;
                settings.DomStorageEnabled = true;
                settings.AllowFileAccess = true;
                // Pages from file URLs keep plain file access, but their scripts may not read
                // other file URLs or cross-origin content.
                settings.AllowFileAccessFromFileURLs = false;
                settings.AllowContentAccess = true;
                settings.AllowUniversalAccessFromFileURLs = false;
                settings.DefaultTextEncodingName = "utf-8";
                // Relative paths in the HTML resolve against the app's assets folder, and no
                // history URL is given.
                _webView.LoadDataWithBaseURL ("file:///android_asset/", content, "text/html", "UTF-8", null);
            }
        }
    }
}
