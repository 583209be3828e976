/*
 * Mutable holder of launch values, filled by its creator and read through IAppStartConfiguration.
 */
using Cirrious.MvvmCross.ViewModels;

namespace Events.AppStartDelegates.Configurations
{
	internal sealed class AppStartConfigurationImpl : IAppStartConfiguration
	{
		public string UrlLauncher
		{
			get;
			set;
		}

		public IMvxBundle Bundle
		{
			get;
			set;
		}

		public bool FromNotification
		{
			get;
			set;
		}
	}
}
