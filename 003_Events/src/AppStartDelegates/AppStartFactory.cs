/*
 * Maps the configured application kind to an app start object. It wraps the matching startup class
 * in a proxy so that the class and its dependencies are built only when the app actually starts.
 */
using System;
using Cirrious.MvvmCross.ViewModels;
using Events.AppSettings;
using Events.Logging;

namespace Events.AppStartDelegates
{
	/// <summary>
	/// The factory of the app start objects.
	/// </summary>
	[IOC.Implementation(Scope = IOC.Scope.Prototype)]
	internal sealed class AppStartFactory : IAppStartFactory
	{
		private readonly IAppSettings _appSettings;
		private readonly ILogger _logger;

		public AppStartFactory(IAppSettings appSettings, ILogger logger)
		{
			_appSettings = appSettings;
			_logger = logger;
		}

		#region IMvxAppStartFactory implementation

		IMvxAppStart IAppStartFactory.Create()
		{
			IMvxAppStart result;
			
			// Four kinds are handled. Any other value throws InvalidOperationException naming it,
			// and the exception propagates out of App.Initialize.
			switch(_appSettings.ApplicationKind)
			{
				case ApplicationKind.Browser:
					// MvxAppStartProxy constructs the real type through the container inside
					// Start, not here.
					result = new MvxAppStartProxy<BrowserAppStart>();
					_logger.Info("Created browser appstart");
					break;
				case ApplicationKind.Branded:
					result = new MvxAppStartProxy<BrandedAppStart>();
					_logger.Info("Created branded appstart");
					break;
				case ApplicationKind.Preview:
					result = new MvxAppStartProxy<PreviewAppStart>();
					_logger.Info("Created preview appstart");
					break;
				case ApplicationKind.MultiEvent:
					result = new MvxAppStartProxy<MultiEventAppStart>();
					_logger.Info("Multy event app start created");
					break;
				default:
					throw new InvalidOperationException(string.Format("Unsupported ApplicationKind: '{0}'", _appSettings.ApplicationKind));
			}
			
			return result;
		}

		#endregion
	}
}
