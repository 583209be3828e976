/*
 * Asks the user for confirmation through an Alert with positive and negative buttons, either as an
 * awaitable task or with the caller's own callbacks.
 */
using System;
using System.Threading.Tasks;
using Cirrious.CrossCore.Droid.Platform;
using Events.IOC;
using Events.Logging;
using Events.PlatformBridge;

namespace Events.Android.PlatformBridge.Alert
{
	[Implementation( Scope = Scope.Local )]
	internal sealed class ConfirmationService
		: BaseAlertService, IConfirmationService
	{
		public ConfirmationService(IMvxAndroidCurrentTopActivity topActivity, ILogger logger)
			: base( topActivity, logger )
		{
		}

		public Task<Boolean> ShowConfirmationDialogAsync
			( String title, String message, String positiveText, String negativeText )
		{
			// Positive completes the task with true. Negative, or a cancel routed to the negative
			// action, completes it with false. TrySetResult keeps a second callback from throwing
			// once the task is done.
			var taskSource = new TaskCompletionSource<Boolean>();
			ShowAlert( new Alert( title, message, positiveText, negativeText,
				() => taskSource.TrySetResult( true ), () => taskSource.TrySetResult( false ) ) );
			return taskSource.Task;
		}

		/// <summary>
		/// In the callback form, the confirmation's own success and cancel actions are attached
		/// directly to the buttons.
		/// </summary>
		void IConfirmationService.ShowConfirmationDialog( Confirmation confirmation )
		{
			ShowAlert( new Alert( confirmation.Title, confirmation.Message,
				confirmation.PositiveButtonText, confirmation.NegativeButtonText,
				confirmation.SuccessCallback, confirmation.CancelCallback ) );
		}
	}
}
