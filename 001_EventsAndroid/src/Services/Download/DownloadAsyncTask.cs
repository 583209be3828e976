/*
 * Streams one HTTP resource into a local file on a worker thread and reports how it goes through
 * events. StartAsync hands DoInBackground to the injected TaskFactory, so that factory's scheduler
 * decides how many downloads run at once. The loop copies the response in fixed-size chunks. After
 * each chunk it checks the flag set by Cancel and raises ProgressChanged with the running byte
 * total. It ends by raising Complete, Canceled or Failed on the worker thread.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Events.Services.Download;
using Java.Net;
using ErrorEventArgs = Events.Services.Download.ErrorEventArgs;

namespace Events.Android.Services.Download
{
    public sealed class DownloadAsyncTask : IDownloadAsyncTask
    {
        /// <summary>
        /// Filled from the response Content-Length once connected and 0 before that. It is -1 when
        /// the server sends no length, which is why progress is only reported while it is positive.
        /// </summary>
        private int _fileSize;
        /// <summary>
        /// Volatile so that a Cancel call on another thread is seen by the download loop without a
        /// lock.
        /// </summary>
        private volatile bool _isCancelRequested;
        private readonly Events.Logging.ILogger _logger;
        /// <summary>
        /// Chunk size in bytes for each read from the response and each write to the file.
        /// </summary>
        private const int BufferSize = 4096;
        int IDownloadAsyncTask.FileSize { get { return _fileSize; } }

        /// <summary>
        /// Set true only after the connection succeeds, and cleared before Complete or Canceled is
        /// raised, so handlers already see the task as finished.
        /// </summary>
        public bool InProgress { get; private set; }

        private readonly string _url;
        private readonly string _path;
        private readonly TaskFactory _taskFactory;

        public DownloadAsyncTask(string url, string path, TaskFactory taskFactory)
        {
            _url = url;
            _path = path;
            this._taskFactory = taskFactory;
            _logger = Events.Logging.LoggerFactory.Create(this);
        }

        public event EventHandler Complete;

        public event EventHandler<ErrorEventArgs> Failed;

        public event EventHandler<DownloadProgressEventArgs> ProgressChanged;

        public event EventHandler Canceled;

        /// <summary>
        /// The returned task finishes when DoInBackground returns, which is after the final event
        /// handlers have run, because the events are raised synchronously inside it.
        /// </summary>
        async Task IDownloadAsyncTask.StartAsync()
        {
            await _taskFactory.StartNew(DoInBackground);
        }

        /// <summary>
        /// Only sets the flag. The loop notices it after its next read returns data, so a read
        /// blocked on the network is not interrupted, and a cancel after the last chunk has no
        /// effect.
        /// </summary>
        void IDownloadAsyncTask.Cancel()
        {
            _isCancelRequested = true;
        }

        private void DoInBackground()
        {
            try
            {
                // The target file is created or truncated before the URL is opened, so a bad URL
                // or failed connection still leaves an empty file at _path.
                using (var fos = new FileStream(_path, FileMode.Create, FileAccess.Write))
                {
                    using (var url = new URL(_url))
                    {
                        using (var conn = url.OpenConnection() as HttpURLConnection)
                        {
                            try
                            {
                                // Connection and read errors go to the inner catch below. Errors
                                // raised before this point, such as opening the file or parsing
                                // the URL, reach the outer catch; both routes end in HandleError.
                                conn.Connect();

                                _fileSize = conn.ContentLength;
                                InProgress = true;

                                var dataBuffer = new byte[BufferSize];
                                var totalReadBytes = 0;

                                using (var stream = conn.InputStream)
                                {
                                    int readBytes;
                                    while ((readBytes = stream.Read(dataBuffer, 0, dataBuffer.Length)) > 0)
                                    {
                                        // Checked after a read, so when cancelling, the chunk just
                                        // read is dropped rather than written.
                                        if (_isCancelRequested)
                                            throw new OperationCanceledException();

                                        totalReadBytes += readBytes;

                                        // Example: with FileSize 10000 and every read filling the
                                        // buffer, the reported totals are 4096, 8192 and 10000.
                                        if (_fileSize > 0)
                                        {
                                            // Raised before the chunk is written, so the reported
                                            // total can be one chunk ahead of the bytes on disk.
                                            PublishProgress(totalReadBytes);
                                        }

                                        fos.Write(dataBuffer, 0, readBytes);
                                    }
                                    stream.Close();
                                }

                                fos.Close();

                                InProgress = false;

                                if (Complete != null)
                                    Complete(this, EventArgs.Empty);
                            }
                            catch (OperationCanceledException)
                            {
                                // The partly written file stays on disk; it is only closed here,
                                // before Canceled is raised.
                                InProgress = false;
                                if (conn != null)
                                    conn.Dispose();

                                if (fos != null)
                                {
                                    fos.Close();
                                    fos.Dispose();
                                }

                                if (Canceled != null)
                                    Canceled(this, EventArgs.Empty);
                            }
                            catch (Exception e)
                            {
                                HandleError(e);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HandleError(e);
            }
        }

        /// <summary>
        /// Logs the full exception text as a warning, then passes the exception to Failed
        /// subscribers on the calling thread.
        /// </summary>
        private void HandleError(Exception ex)
        {
            _logger.Warning(ex.ToString());

            if (Failed != null)
            {
                Failed(this, new ErrorEventArgs(ex));
            }
        }

        /// <summary>
        /// The argument is the cumulative byte count so far, not the size of the last chunk.
        /// </summary>
        private void PublishProgress(int readBytes)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new DownloadProgressEventArgs(readBytes));
            }
        }

    }
}
