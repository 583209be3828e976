/*
 * Runs a notifications update through the shared base strategy and reports it as always due. A
 * network failure while loading counts as "nothing loaded" and is not an error. After the update
 * is applied, it posts a notifications-updated message that carries the conference id.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Events.Logging;
using Events.Services.Notifications;
using Events.Utils;

namespace Events.Services.Update.Behavior
{
	internal sealed class NotificationsUpdateStrategy : BaseUpdateStrategy<NotificationsUpdate>
	{

		public NotificationsUpdateStrategy(IUpdateManager updateManager, ConferenceContext context, NotificationCenter notificationsCenter)
			: base (updateManager, context, notificationsCenter)
		{
		}

		public override bool ShouldUpdate
		{
			get { return true; }
		}

		public async override Task<bool> LoadUpdateAsync(CancellationToken ct)
		{
			try
			{
				return await base.LoadUpdateAsync(ct);
			}
			catch(WebException) {
				return false;
			}
		}

		public override void ApplyUpdate()
		{
			base.ApplyUpdate();
			Mvx.Resolve<NotificationController>();
			_notificationsCenter.PostNotification(this,
			                                      StandartNotificationsList.NotificationsUpdated,
			                                      new Dictionary<StandartNotificationKeys, object>
			                                      {
													  {StandartNotificationKeys.ConferenceId, _context.ConferenceId}
			                                      });

		}
	}
}
