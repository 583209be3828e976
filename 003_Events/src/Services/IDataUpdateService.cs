/*
 * Checks for and applies data updates, prerenders resources, and raises events when network
 * activity starts and stops and when the update completes.
 */
using System;

namespace Events.Services
{
    public interface IDataUpdateService
    {
        void CheckAndUpdate();

        void PrerenderResources();

        event EventHandler FinishNetworkActivity;
        event EventHandler StartNetworkActivity;
        event EventHandler<UpdateCompleteEventArgs> UpdateComplete;
    }
}
