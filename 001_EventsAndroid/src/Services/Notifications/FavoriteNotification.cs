/*
 * Adds a favorite event's id to a scheduled notification, so the id survives being packed into an
 * Android Bundle. ToBundle and SetupFromBundle call the base versions first and then write or read
 * one extra key. FromEvent builds an instance from an event, with a message holding the title and
 * the start time converted to the conference time zone.
 */
using Android.OS;
using Events.Domain.Entities;
using Events.Utils;
using System.Linq;

namespace Events.Android.Services.Notifications
{
    public class FavoriteNotification : ScheduledNotification
    {
        private const string BundleEventId = "Events.Android.Services.Notifications.FavoriteNotification#EventId";

        public FavoriteNotification()
        {
        }

        public override Bundle ToBundle()
        {
            var bundle = base.ToBundle();
            bundle.PutInt(BundleEventId, EventId);
            return bundle;
        }

        public int EventId { get; set; }

        public override void SetupFromBundle(Bundle bundle)
        {
            base.SetupFromBundle(bundle);
            EventId = bundle.GetInt(BundleEventId);
        }

        public override int GetHashCode()
        {
            var hashCode = base.GetHashCode();
            // Mixes EventId into the base hash, wrapping silently on overflow. Example: base hash
            // 5 and EventId 42 give 5 * 17 + 42 = 127.
            hashCode = hashCode * 17 + EventId;
            return hashCode;
        }

        internal static FavoriteNotification FromEvent(EventShortEntity eventEntity)
        {
            var speaker = eventEntity.SpeakersList.FirstOrDefault();
            // Id and EventId both take the event id. This keeps the scheduler's request code,
            // based on Id, consistent with its cancel matching, which compares Id to EventId.
            // Title is left null.
            return new FavoriteNotification
            {
                Id = eventEntity.Id,
                Message = string.Format(Strings.Notification_favorite_starting_message_format, eventEntity.Title, eventEntity.RealStartTimeUtc.ToConferenceTimeZone().ToShortTime()),
                TimeUtc = eventEntity.RealStartTimeUtc,
                EventId = eventEntity.Id
            };
        }

        public override string ToString()
        {
            return $"[FavoriteNotification: Id={Id}, Title={Title ?? "<null>"}, Message={Message ?? "<null>"}, TimeUtc={TimeUtc}, EventId={EventId}]";
        }
    }
}
