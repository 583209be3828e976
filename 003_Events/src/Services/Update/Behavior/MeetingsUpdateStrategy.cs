/*
 * Handles the meetings update within the shared update flow. Once an update is downloaded, it
 * posts MeetingsUpdated through the notification center. When the update is applied, it starts
 * that update's resource loader if there is one. Stored versions for this update are kept under
 * the key "meetings".
 */
using Events.Logging;
using Events.DAL.Repository;
using Events.Services;
using Events.Domain.Entities;
using Events.Conference;
using Events.Services.Login;
using Events.Utils;

namespace Events.Services.Update.Behavior
{
    internal sealed class MeetingsUpdateStrategy : BaseUpdateStrategy<MeetingsUpdate>
    {
        public MeetingsUpdateStrategy(IUpdateManager updateManager, ConferenceContext context, NotificationCenter notificationsCenter)
            : base(updateManager, context, notificationsCenter)
        {

        }

        protected override void UpdateDownloaded()
        {
            base.UpdateDownloaded();
            // Posted after the base handling, with this strategy as sender and no payload.
            _notificationsCenter.PostNotification(this, StandartNotificationsList.MeetingsUpdated, null);
        }

        public override void ApplyUpdate()
        {
            // Update is read before base.ApplyUpdate runs, so the check below uses the value held
            // before applying.
            var update = Update;
            base.ApplyUpdate();
            if (update != null && update.CanUpdate)
            {
                // MeetingsUpdate returns null here, so with that update type no resource loading
                // starts.
                var resourceLoader = update.GetResourceLoader(_context);
                if (resourceLoader != null)
                {
                    _logger.Info("Start loading resources");
                    resourceLoader.Start();
                }
            }
        }

        protected override string VersionKey
        {
            get { return "meetings"; }
        }
    }
}
