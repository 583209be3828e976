using System;
using System.Net;

namespace Events.Net.Reachability
{
    /// <summary>
    /// A platform's reachability: the platform reports the status and its changes, the base turns
    /// an unreachable network into an exception.
    /// </summary>
    public abstract class BaseNetworkReachability : INetworkReachability
    {
        public abstract NetworkStatus InternetConnectionStatus { get; }

        public abstract event EventHandler<NetworkReachabilityStatusChangedEventArgs> ReachabilityChanged;

        /// <summary>
        /// Throws the WebException that a request would fail with, before it is sent.
        /// </summary>
        public void ThrowIfNetworkIsUnreachable()
        {
            if (InternetConnectionStatus == NetworkStatus.Unreachable)
            {
                throw new WebException("The network is unreachable", WebExceptionStatus.ConnectFailure);
            }
        }
    }
}
