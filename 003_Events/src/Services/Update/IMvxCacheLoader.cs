/*
 * Downloads a URL into a cache and reports success as a bool.
 */
using System.Threading.Tasks;

using Cirrious.CrossCore.Plugins;

namespace Events.Services.Update
{
    public interface IMvxCacheLoader
    {
        Task<bool> DownloadToCache(string url);
    }
}
