using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Net;
using Cirrious.CrossCore.Droid;
using Events.IOC;
using Events.Net.Reachability;

namespace Events.Android.PlatformBridge
{
    using AndroidReachability = global::Android.Net.ConnectivityManager;

    /// <summary>
    /// Subscribers are held only through weak references, so adding a handler here never keeps its
    /// owner alive; a handler whose target has been collected is skipped silently.
    /// </summary>
    [Implementation(Lazy = true, Scope = Scope.Application)]
    internal sealed class DroidReachability : BaseNetworkReachability
    {
        readonly IMvxAndroidGlobals _androidGlobals;
        readonly IList<WeakReference<EventHandler<NetworkReachabilityStatusChangedEventArgs>>> _weakSubscriptionList = new List<WeakReference<EventHandler<NetworkReachabilityStatusChangedEventArgs>>>();
        // Each handler lives as long as its target, which the weak list alone would not keep it for.
        readonly ConditionalWeakTable<object, List<Delegate>> _handlersOfTargets = new ConditionalWeakTable<object, List<Delegate>>();

        public DroidReachability(IMvxAndroidGlobals androidGlobals)
        {
            _androidGlobals = androidGlobals;
        }

        /// <summary>
        /// Raises ReachabilityChanged to every live subscriber. The status is read once before the
        /// loop, so all handlers see the same value. Handlers run while the list lock is held, so a
        /// handler that subscribes or unsubscribes re-enters a lock this thread already owns and
        /// edits the list, while the loop runs over a snapshot of it.
        /// </summary>
        public void NotifyStatusChanged()
        {
            var args = new NetworkReachabilityStatusChangedEventArgs(GetStatus());
            lock (_weakSubscriptionList) {
                foreach (var weakReference in _weakSubscriptionList.ToArray()) {
                    EventHandler<NetworkReachabilityStatusChangedEventArgs> target;
                    if (weakReference.TryGetTarget(out target)) {
                        target(this, args);
                    }
                }
            }
        }

        /// <summary>
        /// Online only when an active network exists and reports itself connected. A null
        /// ActiveNetworkInfo, as in airplane mode, counts as Offline.
        /// </summary>
        NetworkStatus GetStatus()
        {
            using (AndroidReachability cm = (AndroidReachability)_androidGlobals.ApplicationContext.GetSystemService(Context.ConnectivityService))
                using (NetworkInfo networkInfo = cm.ActiveNetworkInfo)
                    return networkInfo != null && networkInfo.IsConnected ? NetworkStatus.Reachable : NetworkStatus.Unreachable;
        }

        public override NetworkStatus InternetConnectionStatus
        {
            get { return GetStatus(); }
        }

        public override event EventHandler<NetworkReachabilityStatusChangedEventArgs> ReachabilityChanged
        {
            add
            {
                lock (_weakSubscriptionList)
                {
                    _weakSubscriptionList.Add(new WeakReference<EventHandler<NetworkReachabilityStatusChangedEventArgs>>(value));
                    _handlersOfTargets.GetOrCreateValue(value.Target ?? this).Add(value);
                }
            }
            // The loop runs over a snapshot because entries are removed from the list inside it.
            // Dead references are pruned here as a side effect, and each live entry matching by
            // reference is removed.
            remove
            {
                lock (_weakSubscriptionList)
                {
                    foreach (var weakReference in _weakSubscriptionList.ToArray())
                    {
                        EventHandler<NetworkReachabilityStatusChangedEventArgs> target;
                        if (weakReference.TryGetTarget(out target))
                        {
                            if (ReferenceEquals(target, value))
                            {
                                _weakSubscriptionList.Remove(weakReference);
                            }
                        }
                        else
                        {
                            _weakSubscriptionList.Remove(weakReference);
                        }
                    }
                }
            }
        }
    }
}
