/*
 * Debug fragment whose layout holds a scan button; pressing it runs a profile photo selection and
 * upload and writes the result to the console.
 */
using System;
using Android.OS;
using Android.Views;
using Events.ViewModels;
using Android.Widget;
using Events.Android.Misc.Networking;
using Events.Android.Services.Notifications;

namespace Events.Android.Views
{
    [global::Android.Runtime.Register("events.android.views.DebugView")]
    internal sealed class DebugView : BaseFragmentView<DebugViewModel>
    {
        public DebugView()
        {
        }

        protected override View CreateView(global::Cirrious.MvvmCross.Binding.Droid.BindingContext.IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
        {
            var view = bindingContext.BindingInflate(Resource.Layout.View_Debug, null, false);
            var button = view.FindViewById<Button>(Resource.Id.ScanButton);
            button.Click += DebugView_Click;

            return view;
        }

        /// <summary>
        /// As an async void handler, it returns to the UI at the await and resumes when the upload
        /// finishes. The result is only printed.
        /// </summary>
        private async void DebugView_Click(object sender, EventArgs e)
        {
            IProfileImages uploadResult = await new ProfilePhotoSelect(Activity).SelectAndUploadAsync(1099, "18958287");

            Console.WriteLine(uploadResult.ToString());
        }

    }
}
