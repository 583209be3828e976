/*
 * Event data carrying one integer progress value, fixed at construction and read-only outside the
 * class.
 */
using System;

namespace Events.Android.UniversalComponent
{
	[System.Diagnostics.DebuggerDisplay("Progress={Progress}")]
	internal class ProgressChangedEventArgs : EventArgs
	{
		public ProgressChangedEventArgs(int progress)
		{
			this.Progress = progress;
		}

		public int Progress { get; private set; }
	}
}
