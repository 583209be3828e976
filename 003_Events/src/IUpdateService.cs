/*
 * Checks for updates asynchronously, applies an update, and raises events on download and on
 * apply.
 */
using System;
using System.Threading.Tasks;

namespace Events
{
    public interface IUpdateService
    {
        event EventHandler UpdateDownload;
        event EventHandler UpdateApplied;

        Task CheckForUpdatesAsync();

        bool ApplyUpdate();
    }
}
