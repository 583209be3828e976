/*
 * Update strategy for indoor maps: it posts IndoorMapUpdated once a download finishes and, on
 * apply, starts loading the map resources that the pending update lists.
 */
using Events.Utils;

namespace Events.Services.Update.Behavior
{
	sealed class IndoorMapUpdateStrategy : BaseUpdateStrategy<IndoorMapUpdate>
	{
		public IndoorMapUpdateStrategy(IUpdateManager updateManager, ConferenceContext context, NotificationCenter notificationsCenter)
			: base(updateManager, context, notificationsCenter)
		{
		}

		protected override void UpdateDownloaded()
		{
			base.UpdateDownloaded();
			_notificationsCenter.PostNotification(this, StandartNotificationsList.IndoorMapUpdated);
		}

		public override void ApplyUpdate()
		{
			// Read before base.ApplyUpdate runs, so the resource step below uses the update that
			// was pending when the call began.
			var update = Update;
			base.ApplyUpdate();
			if (update != null && update.CanUpdate)
			{
				var loader = update.GetResourceLoader(_context);
				if (loader != null)
				{
					_logger.Info("Start loading resources");
					loader.Start();
				}
			}
		}

		protected override string VersionKey
		{
			// Non-null, so a downloaded indoor map counts as a newer data version in
			// UpdateService.CheckForUpdatesAsync.
			get { return "indoor"; }
		}
	}
}
