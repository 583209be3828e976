/*
 * Update behavior for conference info that uses the base update flow, but ShouldUpdate always
 * returns true, so no version comparison gates it.
 */
namespace Events.Services.Update.Behavior
{
	using Cirrious.CrossCore;
	using Conference;
	using Utils;

	internal sealed class ConferenceInfoStrategy : BaseUpdateStrategy<ConferenceInfoUpdate>
	{
		public ConferenceInfoStrategy(IUpdateManager updateManager, ConferenceContext context,NotificationCenter notificationsCenter)
			: base(updateManager, context, notificationsCenter)
		{
		}

		public override bool ShouldUpdate
		{
			get
			{
				return true;
			}
		}
	}
}
