/*
 * Browser-kind app start: logs the hint, or "<null>" when none is given, and always opens the
 * multi-event list whatever the hint holds.
 */
using Cirrious.MvvmCross.ViewModels;
using Events.Logging;
using Events.ViewModels;

namespace Events.AppStartDelegates
{
	internal sealed class BrowserAppStart : MvxNavigatingObject, IMvxAppStart
	{
		private readonly ILogger _logger;
		
		public BrowserAppStart(ILogger logger)
		{
			_logger = logger;
		}

		#region IMvxAppStart implemenation

		void IMvxAppStart.Start(object hint)
		{
			_logger.Info("starting with hint: {0}", hint ?? "<null>");

			ShowViewModel<MultiEventListViewModel>();
		}

		#endregion
	}
}
