/*
 * Event data that carries a single integer progress value for conference loading, set once in the
 * constructor.
 */
namespace Events.Services
{
	using System;

	public class ConferenceLoadingProgressEventArgs : EventArgs
	{
		public ConferenceLoadingProgressEventArgs(int progress)
		{
			Progress = progress;
		}

		public int Progress { get; private set; }
	}
}
