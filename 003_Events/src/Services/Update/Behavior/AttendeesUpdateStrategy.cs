/*
 * Applies an attendees update through the shared base steps, then starts loading its resources if
 * the update allows it.
 */
using Events.Core;
using Events.Utils;

namespace Events.Services.Update.Behavior
{
	sealed class AttendeesUpdateStrategy
		: BaseUpdateStrategy<AttendeesUpdate>
	{
		public AttendeesUpdateStrategy(IUpdateManager updateManager,
			ConferenceContext context,
			NotificationCenter notificationCenter)
			: base(updateManager, context, notificationCenter)
		{
		}

		public override void ApplyUpdate()
		{
			// Read before base.ApplyUpdate() runs, so the checks below use the update as it was
			// before the base step.
			var attendeesUpdate = Update;

			base.ApplyUpdate();

			if (attendeesUpdate != null && attendeesUpdate.CanUpdate)
			{
				var loader = attendeesUpdate.GetResourceLoader(_context);

				if (loader != null)
				{
					_logger.Info("Start loading resources");
					loader.Start();
				}
			}
		}

		/// <summary>
		/// Fixed key for attendees updates.
		/// </summary>
		protected override string VersionKey
		{
			get
			{
				return "attendees";
			}
		}
	}
}
