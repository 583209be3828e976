/*
 * Abstract base logger whose level methods all route through Write. Write looks up an ILogWriter
 * in the Mvx container on every call and drops the message when none is registered. Subclasses can
 * override any level method or Write itself.
 */
namespace Events.Services
{
	using System;
	using Cirrious.CrossCore;
	using Logging;

	public abstract class Logger
	{
		protected Logger()
		{
		}

		public void SetThresholdLevel(LogLevel level)
		{
		}

		#region Error

		/// <summary>
		/// Logs only ex.Message, so this path loses the stack trace.
		/// </summary>
		public virtual void Error(string tag, Exception ex)
		{
			Error(tag, ex.Message);
		}

		public virtual void Error(string tag, string msg)
		{
			Write(LogLevel.Error, tag, msg);
		}

		#endregion

		#region Warning

		public virtual void Warning(string tag, string msg)
		{
			Write(LogLevel.Warning, tag, msg);
		}

		#endregion

		#region Info

		public virtual void Info(string tag, string msg)
		{
			Write(LogLevel.Info, tag, msg);
		}

		#endregion

		#region Verbose

		public virtual void Verbose(string tag, string msg)
		{
			Write(LogLevel.Verbose, tag, msg);
		}

		#endregion

		#region Debug

		public virtual void Debug(string tag, string msg)
		{
			Write(LogLevel.Debug, tag, msg);
		}

		#endregion

		public virtual void Write(LogLevel lvl, string tag, string message)
		{
			ILogWriter writer;
			if (Mvx.TryResolve(out writer))
				writer.Write(lvl, tag, message);
		}
	}
}
