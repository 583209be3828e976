/*
 * Creates download tasks that all share one scheduler running at most three downloads at a time.
 * It also keeps a registry of tasks by key, so callers can find a running download again. A saved
 * task drops out of the registry on its own when it raises Complete, while canceled or failed
 * tasks stay until another task is saved under the same key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Events.IOC;
using Events.Services.Download;

namespace Events.Android.Services.Download
{
    [Implementation(Scope = Scope.Singleton, Lazy = true)]
    public sealed class DownloadTaskFactory : IDownloadTaskFactory
    {
        readonly Dictionary<string, IDownloadAsyncTask> _dictionary = new Dictionary<string, IDownloadAsyncTask>();

        object sync = new object();

        readonly TaskFactory _taskFactory = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(3));

        public DownloadTaskFactory()
        {

        }

        /// <summary>
        /// Saving under an existing key replaces the stored task but leaves the old one subscribed.
        /// When the old one completes, the lookup below finds no key for it and it only
        /// unsubscribes.
        /// </summary>
        void IDownloadTaskFactory.Save(string key, IDownloadAsyncTask task)
        {
            lock (sync)
            {
                task.Complete += Task_OnCompleted;

                if (_dictionary.ContainsKey(key))
                {
                    _dictionary[key] = task;
                }
                else
                {
                    _dictionary.Add(key, task);
                }
            }
        }

        IDownloadAsyncTask IDownloadTaskFactory.GetSaved(string key)
        {
            return _dictionary.ContainsKey(key) ? _dictionary[key] : null;
        }

        void Task_OnCompleted(object sender, EventArgs e)
        {
            lock (sync)
            {
                // Reverse lookup by reference, linear in the number of saved tasks. It gives null
                // when the sender is no longer stored under any key.
                string key = _dictionary.Keys.FirstOrDefault(k => _dictionary[k] == sender);
                if (key != null)
                {
                    _dictionary.Remove(key);
                }

                (sender as IDownloadAsyncTask).Complete -= Task_OnCompleted;
            }
        }

        IDownloadAsyncTask IDownloadTaskFactory.CreateTask(string url, string fileName)
        {
            return new DownloadAsyncTask(url, fileName, _taskFactory);
        }
    }
}
