/*
 * Event arguments that carry the exception of a failed operation to handlers, which get it back
 * unchanged from GetException.
 */
using System;


namespace Events.Services.Download
{
	public class ErrorEventArgs : EventArgs
	{
		private readonly Exception _exception;

		public ErrorEventArgs(Exception exception)
		{
			_exception = exception;
		}

		public Exception GetException()
		{
			return _exception;
		}
	}
}
