using System;
using System.Threading.Tasks;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Network.Rest;
using Events.Net;
using Events.Utils;

namespace Events.Services.LazyLoad.Loaders
{
    internal class Loader : PriorityQueueNode, ILoader
    {
        public event EventHandler Completed;

        private readonly TaskFactory _taskFactory;
        private readonly IMvxFileStore _fileStore;

        private string _url;
        private string _localPath;
        /// <summary>
        /// When value is true and the file exists, it is redownloaded and then overwritten
        /// </summary>
        private bool _forceDownload;

        public string Url { get { return _url; } }
        public string LocalPath { get { return _localPath; } }
        public bool ForceDownload { get { return _forceDownload; } }

        public Loader(string url, string localPath, TaskFactory taskFactory, IMvxFileStore fileStore, bool forceDownload = false)
        {
            _url = url;
            _localPath = localPath;
            _taskFactory = taskFactory;
            _fileStore = fileStore;
            _forceDownload = forceDownload;
            // Every loader starts with the same priority of 1.
            Priority = 1d;
        }

        /// <summary>
        /// Starts download, if file does not exists yet.
        /// </summary>
        public virtual void Start()
        {
            // Without ForceDownload, an existing file at LocalPath is reused as is.
            if (ForceDownload || !_fileStore.Exists(_localPath))
            {
                // The async lambda makes StartNew return an outer task, so Completed is raised
                // in a finally block even when the request or write fails.
                _taskFactory.StartNew(async () =>
                {
                    try
                    {
                        var response = await Mvx.Resolve<IMvxRestClient>()
                            .MakeStreamRequestAsync(new MvxRestRequest(_url, "GET")).ConfigureAwait(false);
                        using (var stream = response.Stream)
                        {
                            // The stream is copied into the file at LocalPath, replacing any earlier
                            // copy there.
                            _fileStore.WriteFile(_localPath, @out => stream.CopyTo(@out));
                        }
                    }
                    finally
                    {
                        NotifyCompleted();
                    }
                });
            }
            else
            {
                // Completion is still raised on the task factory, so listeners are always notified
                // asynchronously.
                _taskFactory.StartNew(() => NotifyCompleted());
            }
        }

        protected void NotifyCompleted()
        {
            if (Completed != null)
                Completed(this, EventArgs.Empty);
        }
    }
}
