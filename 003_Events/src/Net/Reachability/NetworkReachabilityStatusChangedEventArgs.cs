/*
 * Event data carrying the network reachability status that a status change reports.
 */
using System;

namespace Events.Net.Reachability
{
    public class NetworkReachabilityStatusChangedEventArgs : EventArgs
    {
        public NetworkReachabilityStatusChangedEventArgs(NetworkStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// The status after the change.
        /// </summary>
        public NetworkStatus Status { get; private set; }
    }
}
