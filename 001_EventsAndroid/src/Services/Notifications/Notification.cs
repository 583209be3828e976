/*
 * Holds basic notification data (id, title, message, target) that can be round-tripped through an
 * Android Bundle, which is how it travels inside intents. Subclasses extend ToBundle and
 * SetupFromBundle with their own keys. CreateFromBundle builds any subclass through its
 * parameterless constructor and then fills it from a bundle.
 */
using Android.OS;
using System;
using System.Diagnostics;

namespace Events.Android.Services.Notifications
{
    [DebuggerDisplay("Id={Id} Title='{Title}' Message='{Message}' Target={Target}")]
    public class Notification
    {
        public Notification()
        {
        }

        public int Id { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public int Target { get; set; }

        public static TNotification CreateFromBundle<TNotification>(Bundle bundle)
          where TNotification : Notification, new()
        {
            // The new() constraint creates the concrete type, so the virtual SetupFromBundle also
            // reads that subclass's keys.
            var notification = new TNotification();
            notification.SetupFromBundle(bundle);
            return notification;
        }

        public virtual Bundle ToBundle()
        {
            var bundle = new Bundle();
            bundle.PutInt(BundleId, Id);
            bundle.PutString(BundleTitle, Title);
            bundle.PutString(BundleMessage, Message);
            bundle.PutInt(BundleTarget, Target);
            return bundle;
        }

        public virtual void SetupFromBundle(Bundle bundle)
        {
            // A non-null bundle with missing keys is not an error: the ints read as 0 and the
            // strings as null.
            if (bundle == null) 
                throw new ArgumentNullException("bundle");

            Id = bundle.GetInt(BundleId);
            Title = bundle.GetString(BundleTitle);
            Target = bundle.GetInt(BundleTarget, 0);
            Message = bundle.GetString(BundleMessage);
        }

        /// <summary>
        /// Each key carries the full type name plus a field suffix, so it does not clash with
        /// subclass keys or other extras in the same bundle.
        /// </summary>
        private const string BundleId = "Events.Android.Services.Notifications.Notification#Id";
        private const string BundleTitle = "Events.Android.Services.Notifications.Notification#Title";
        private const string BundleMessage = "Events.Android.Services.Notifications.Notification#Message";
        private const string BundleTarget = "Events.Android.Services.Notifications.Notification#Target";
    }
}
