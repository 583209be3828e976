/*
 * Adds a URL to the base notification's bundle form: ToBundle stores it under a class-specific
 * key, and SetupFromBundle reads it back after the base fields.
 */
using Android.OS;

namespace Events.Android.Services.Notifications
{
    public class WebNotification : Notification
    {
        private const string BundleUrl = "Events.Android.Services.Notifications.WebNotification#Url";

        public string Url { get; set; }

        public override Bundle ToBundle()
        {
            var bundle = base.ToBundle();
            bundle.PutString(BundleUrl, Url);

            return bundle;
        }

        public override void SetupFromBundle(Bundle bundle)
        {
            base.SetupFromBundle(bundle);
            Url = bundle.GetString(BundleUrl);
        }
    }
}
