/*
 * Update strategy for map locations that posts LocationsUpdated after the base download handling,
 * so listeners can refresh; its version is tracked under the "locations" key.
 */
using Events.Utils;

namespace Events.Services.Update.Behavior
{
    internal sealed class LocationsUpdateStrategy : BaseUpdateStrategy<LocationsUpdate>
    {
        public LocationsUpdateStrategy(IUpdateManager updateManager, ConferenceContext context, NotificationCenter notificationsCenter) : base(updateManager, context, notificationsCenter)
        {
        }

        protected override void UpdateDownloaded()
        {
            base.UpdateDownloaded();
            _notificationsCenter.PostNotification(this,StandartNotificationsList.LocationsUpdated,null);
        }

        protected override string VersionKey {
            get { return "locations"; }
        }
    }
}
