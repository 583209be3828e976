/*
 * Contract for a cancellable file download started with StartAsync, which reports progress,
 * completion, failure and cancellation through events, along with file size and in-progress state.
 */
using System;
using System.Threading.Tasks;

namespace Events.Services.Download
{
    public interface IDownloadAsyncTask
    {
        event EventHandler Complete;

        event EventHandler<ErrorEventArgs> Failed;

        event EventHandler<DownloadProgressEventArgs> ProgressChanged;

        event EventHandler Canceled;

        int FileSize { get; }

        bool InProgress { get; }

        Task StartAsync();

        void Cancel();
    }
}
