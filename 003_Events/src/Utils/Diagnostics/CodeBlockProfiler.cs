/*
 * Times a code block through IDisposable: the constructor records a start time in milliseconds,
 * and Dispose logs the elapsed milliseconds at debug level. Profile returns null, and a using
 * block over null does nothing on exit, so nothing is timed or logged through it.
 */
using System;
using Events.Logging;

namespace Events.Utils.Diagnostics
{
	public class CodeBlockProfiler : IDisposable
	{
		private readonly string _name;
		private readonly long _start;
		private readonly ILogger _logger;

		private CodeBlockProfiler(string name)
		{
			_name = name;
			// Ticks are 100 ns each, so dividing by 10000 gives whole milliseconds.
			_start = EVDateTime.Now.Ticks / 10000;
			_logger = LoggerFactory.Create<CodeBlockProfiler>();
		}

		public static IDisposable Profile(string blockName)
		{
			return null;
		}

		void IDisposable.Dispose()
		{
			var end = EVDateTime.Now.Ticks / 10000;
			var delta = end - _start;

			_logger.Debug ("::DIAGNOSTICS:: Block {0} completed in {1} ms", _name, delta);
		}

		// ReSharper disable once ClassNeverInstantiated.Local
		private sealed class DummyProfiler: IDisposable
		{
			public DummyProfiler ()
			{
			}

			void IDisposable.Dispose ()
			{
			}
		}
	}
}
