/*
 * Priority-queue node for one load from a URL to a local path, with Start and a Completed event.
 */
using System;
using Events.Utils;

namespace Events.Services.LazyLoad.Loaders
{
    public interface ILoader : IPriorityQueueNode
    {
        string Url { get; }

        string LocalPath { get; }

        bool ForceDownload { get; }

        void Start();

        event EventHandler Completed;
    }
}
