/*
 * Reports internet reachability, raises an event when it changes, and can throw when the network
 * is unreachable. NotReachable is an alias equal to Unreachable.
 */
using System;

namespace Events.Net.Reachability
{
    public enum NetworkStatus
    {
        Unreachable,
        Reachable,
        NotReachable = Unreachable
    };

    public interface INetworkReachability
    {
        NetworkStatus InternetConnectionStatus { get; }

        event EventHandler<NetworkReachabilityStatusChangedEventArgs> ReachabilityChanged;

        /// <summary>
        /// Internet interaction.
        /// </summary>
        void ThrowIfNetworkIsUnreachable();
    }
}
