/*
 * Gives the branded app start a view of the launch configuration whose disposal replaces the
 * registered IAppStartConfiguration with a blank one. As a result, launch data such as a URL or a
 * notification reaches only the first start that reads it.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.AppStartDelegates.Configurations;

namespace Events.AppStartDelegates
{
	/// <summary>
	/// The encapsulation of app start flow mechanism.
	/// </summary>
	internal sealed class AppStartFlowManager
	{
		public static BrandedFlowConfig ObtainBrandedFlow(IAppStartConfiguration configuration)
		{
			return new BrandedFlowConfigImpl(configuration);
		}

		/// <summary>
		/// Dummy configuration impl.
		/// </summary>
		private sealed class DummyConfiguration : IAppStartConfiguration
		{
			/// <summary>
			/// A single empty bundle is shared by all instances, so Bundle is never null after a
			/// reset.
			/// </summary>
			private static readonly IMvxBundle _emptyBundle = new MvxBundle();

			#region IConfiguration implementation

			string IAppStartConfiguration.UrlLauncher
			{
				get { return null; }
			}

			IMvxBundle IAppStartConfiguration.Bundle
			{
				get { return _emptyBundle; }
			}

			bool IAppStartConfiguration.FromNotification
			{
				get { return false; }
			}

			#endregion

			#region Core

			public void Register()
			{
				Mvx.RegisterSingleton<IAppStartConfiguration>(this);
			}

			#endregion
		}

		/// <summary>
		/// Backing implementation for the appstart configuration.
		/// </summary>
		private sealed class BrandedFlowConfigImpl : BrandedFlowConfig
		{
			public BrandedFlowConfigImpl(IAppStartConfiguration config)
				: base(config)
			{
			}

			/// <summary>
			/// Runs when the using block in BrandedAppStart.Start ends. Later resolutions get no
			/// launcher string, an empty bundle and no notification flag.
			/// </summary>
			protected override void DisposeImpl()
			{
				new DummyConfiguration().Register();
			}
		}
	}
}
