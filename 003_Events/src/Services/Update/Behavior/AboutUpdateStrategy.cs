/*
 * Update behavior for the about section that downloads nothing: LoadUpdateAsync only logs and
 * returns false. ApplyUpdate builds an AboutUpdate and starts its resource loader when one exists.
 * It then marks the about version as current.
 */
namespace Events.Services.Update.Behavior
{
	#region
	using System.Threading;
	using System.Threading.Tasks;
	using Logging;
	#endregion

	internal sealed class AboutUpdateStrategy : IUpdateBehavior
	{
		private readonly ConferenceContext _context;
		private readonly ILogger _logger = LoggerFactory.Create<AboutUpdateStrategy>();

		public AboutUpdateStrategy(ConferenceContext context)
		{
			_context = context;
		}

		#region Implementation of IUpdateBehavior
		public string VersionKey
		{
			get { return "about"; }
		}

		public async Task UpdateAsync(CancellationToken cancellationToken)
		{
			await LoadUpdateAsync(cancellationToken);
			ApplyUpdate();
		}

		public void CancelUpdate()
		{
		}

		public async Task<bool> LoadUpdateAsync(CancellationToken ct)
		{
			_logger.Info("There is no need to load smth");

			return false;
		}

		public bool ShouldUpdate
		{
			get { return VersionsHelper.ShouldUpdate(VersionKey); }
		}

		public void ApplyUpdate()
		{
			var update = new AboutUpdate();
			if (!update.CanUpdate)
			{
				_logger.Warning("Update doesn't required");
				return;
			}
			var loader = update.GetResourceLoader(_context);
			if (loader != null)
				loader.Start();
			// This line is reached only when the update could apply. The early return above leaves
			// the version unequalized, so ShouldUpdate can still report the key.
			VersionsHelper.EqualizeVersions(VersionKey);
		}

		public bool Mandatory
		{
			get { return false; }
		}
		#endregion
	}
}
