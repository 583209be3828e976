/*
 * Writes "::DEBUG::"-tagged trace lines through MvxTrace: "start" on construction and "end" on
 * Dispose, around a using block.
 */
using System;
using Cirrious.CrossCore.Platform;

namespace Events.Utils.Diagnostics
{
	public sealed class DebugTrace : IDisposable
	{
		const string Tag = "::DEBUG::";
		private readonly string _message;

		public DebugTrace(string message)
		{
			_message = message;
			MvxTrace.TaggedTrace(Tag, _message + " start");
		}

		public void Dispose()
		{
			MvxTrace.TaggedTrace(Tag, _message + " end");
        }
    }
}
