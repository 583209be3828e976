/*
 * Shows a conference's document list in a fragment, with an adapter that tints each row's progress
 * bar in the conference color. The fragment ties the view model to its lifecycle. While resumed,
 * it listens for failed downloads and answers each one with an error alert. It also tells the view
 * model through SetGoneFromScreen when it leaves the screen and when it comes back.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Binding.BindingContext;
using Events.ViewModels;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Events.PlatformBridge;
using Debug = System.Diagnostics.Debug;
using Cirrious.CrossCore;
using System;

namespace Events.Android.Views
{
    internal sealed class DocumentListView : BaseFragmentView<DocumentListViewModel>
    {
        public DocumentListView()
        {
        }

        protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
        {
            var view = bindingContext.BindingInflate(Resource.Layout.conference_document_list_view, null, false);

            var documentListView = view.FindViewById<MvxListView>(Resource.Id.ContactListView);
            // The fragment's own binding context is handed to the adapter, cast to the Android
            // type, so each row template is inflated and bound through it.
            documentListView.Adapter = new DocumentListAdapter(Activity.ApplicationContext, (IMvxAndroidBindingContext)BindingContext);

            return view;
        }

        public override void OnPause()
        {
            // This pairs with the subscription in OnResume, so the handler is attached once per
            // resumed period and no alert is raised while paused.
            ViewModel.DownloadDocumentFailed -= OnDocumentDownloadFailed;
            base.OnPause();
        }

        public override void PrepareToFadeOut()
        {
            base.PrepareToFadeOut();
            // View is null if the view was never created or has already been destroyed; otherwise
            // the list is taken out of the root layout before the fade.
            if (View != null)
            {
                (View as ViewGroup).RemoveView(View.FindViewById<ViewGroup>(Resource.Id.ContactListView));
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            ViewModel.SetGoneFromScreen(true);
        }

        public override void OnResume()
        {
            base.OnResume();
            // This pairs with SetGoneFromScreen(true) in OnStop.
            ViewModel.SetGoneFromScreen(false);
            ViewModel.DownloadDocumentFailed += OnDocumentDownloadFailed;
        }

        private void OnDocumentDownloadFailed(object sender, EventArgs e)
        {
            Mvx.Resolve<IAlertService>().ShowMessage(Strings.Error_failedDownload, MessageType.Error);
        }

        private sealed class DocumentListAdapter : MvxAdapter
        {
            public DocumentListAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext)
            {
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var view = base.GetView(position, convertView, parent);
                // The tint is applied on every call, so recycled rows get it as well as new ones.
                SetupProgressBarColor(view.FindViewById<ProgressBar>(Resource.Id.ProgressBar));
                
                return view;
            }

            private void SetupProgressBarColor(ProgressBar progressBar)
            {
                var layerDrawable = progressBar.ProgressDrawable as LayerDrawable;
                var progressDrawable = (ClipDrawable)layerDrawable.FindDrawableByLayerId(global::Android.Resource.Id.Progress);
                
                // SrcIn keeps the drawable's shape and alpha but replaces its color, so only the
                // progress layer is recolored and the background layer is left as it was.
                progressDrawable.SetColorFilter(_conferenceColorInitializer.Value, PorterDuff.Mode.SrcIn);
            }

            /// <summary>
            /// The color is parsed once, on first use, from the current conference settings and is
            /// then shared by every adapter instance; ParseColor throws if the string is not a
            /// valid color.
            /// </summary>
            private static Lazy<Color> _conferenceColorInitializer = new Lazy<Color>(() => Color.ParseColor(Mvx.Resolve<IConferenceManager>().CurrentConference.Settings.ConferenceColor));
        }
    }
}
