/*
 * Creates download tasks from a URL and file name, and saves or looks them up by key.
 */
namespace Events.Services.Download
{
    public interface IDownloadTaskFactory
    {
        void Save(string key, IDownloadAsyncTask task);

        IDownloadAsyncTask GetSaved(string key);

        IDownloadAsyncTask CreateTask(string url, string fileName);
    }
}
