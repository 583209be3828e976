/*
 * A notification that also carries a UTC time. It is copied from a NotificationEntity by an
 * implicit conversion and written to and read from an Android Bundle on top of the base fields.
 */
using System;
using Android.OS;
using Events.Domain.Entities;

namespace Events.Android.Services.Notifications
{
    public class ScheduledNotification : Notification
    {
        /// <summary>
        /// The key is prefixed with the full type name to keep it apart from other bundle keys.
        /// </summary>
        private const string BundleTime = "Events.Android.Services.Notifications.ScheduledNotification#Time";

        public ScheduledNotification()
        {
        }

        public DateTime TimeUtc { get; set; }

        public static implicit operator ScheduledNotification(NotificationEntity entity)
        {
            return new ScheduledNotification
            {
                Message = entity.Message,
                Title = entity.Title,
                TimeUtc = entity.TimeUtc,
                Id = entity.Id
            };
        }

        public override Bundle ToBundle()
        {
            var bundle = base.ToBundle();
            // Stored as raw ticks. The DateTime kind is not stored, so SetupFromBundle always
            // marks the restored value as UTC.
            bundle.PutLong(BundleTime, TimeUtc.Ticks);

            return bundle;
        }

        public override void SetupFromBundle(Bundle bundle)
        {
            base.SetupFromBundle(bundle);

            // A bundle without this key yields 0 ticks, which is DateTime.MinValue.
            TimeUtc = new DateTime(bundle.GetLong(BundleTime), DateTimeKind.Utc);
        }

        public override string ToString()
        {
            return string.Format("[{0}: Id={1}, Title={2}, Message={3}, Time={4}]", GetType().Name, Id, Title,
                Message, TimeUtc);
        }
    }
}
