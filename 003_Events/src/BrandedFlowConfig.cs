/*
 * Answers launch-state questions about an app start configuration and runs a subclass hook on
 * dispose. A null bundle makes every bundle-based check false.
 */
using System;
using Events.AppStartDelegates.Configurations;

namespace Events
{
	/// <summary>
	/// The backing implementation for the flow config.
	/// </summary>
	internal abstract class BrandedFlowConfig : IDisposable
	{
		private readonly IAppStartConfiguration _config;

		protected abstract void DisposeImpl();

		public BrandedFlowConfig(IAppStartConfiguration config)
		{
			_config = config;
		}

		public bool StartedFromUrl
		{
			get
			{
				if (_config.UrlLauncher != null)
				{
					return true;
				}

				// Without a launcher string, a URL launch is recognized by either marker key in
				// the bundle.
				return _config.Bundle != null && (
					_config.Bundle.Data.ContainsKey("appstart#autologin") ||
					_config.Bundle.Data.ContainsKey("appstart#meeting"));
			}
		}

		public bool HasNotification
		{
			get
			{
				return _config.FromNotification && _config.Bundle != null;
			}
		}

		public bool AppStarted
		{
			get
			{
				string result;
				bool parsedResult;

				// True only when the stored value is one that bool.TryParse reads as true, such as
				// "True" or "true". A missing or unparsable value gives false.
				return _config.Bundle != null && _config.Bundle.Data.TryGetValue("appStarted", out result) && bool.TryParse(result, out parsedResult) && parsedResult;
			}
		}

		public bool ContainsKey(string key)
		{
			return _config.Bundle != null && _config.Bundle.Data.ContainsKey(key);
		}

		/// <summary>
		/// Disposal is reachable only through IDisposable, as in a using block.
		/// </summary>
		void IDisposable.Dispose()
		{
			DisposeImpl();
		}
	}
}
