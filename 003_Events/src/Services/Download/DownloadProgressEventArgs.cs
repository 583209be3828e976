/*
 * Event data for download progress; the constructor's progress argument is stored as
 * DownloadedSize.
 */
namespace Events.Services.Download
{
	using System;

	public  sealed class DownloadProgressEventArgs : EventArgs
	{
		public DownloadProgressEventArgs(int progress)
		{
			DownloadedSize = progress;
		}

		public int DownloadedSize { get; private set; }
	}
}
