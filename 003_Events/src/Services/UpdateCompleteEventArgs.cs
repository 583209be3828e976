/*
 * Event data that carries the final UpdateStatus of an update, set once in the constructor.
 */
namespace Events.Services
{
	using System;

	public sealed class UpdateCompleteEventArgs : EventArgs
	{
		public UpdateCompleteEventArgs(UpdateStatus status)
		{
			Status = status;
		}

		public UpdateStatus Status { get; private set; }
	}
}
