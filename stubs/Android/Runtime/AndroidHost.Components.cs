// Part of the Android host stand-in: started services and broadcasts (receivers registered in code or declared with [BroadcastReceiver] + [IntentFilter]).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public static partial class AndroidHost
    {
        // ---- services ----

        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static int startId;

        internal static ComponentName StartService(Context from, Intent intent)
        {
            var type = Resolve(intent, typeof(Service));
            if (type == null)
            {
                HandToOtherApp(new Intent(intent), "service");
                return null;
            }
            Log("ActivityManager", "START SERVICE " + intent + " -> " + type.FullName);
            var copy = new Intent(intent);
            Post(() =>
            {
                Service service;
                try
                {
                    lock (services) services.TryGetValue(type, out service);
                    if (service == null)
                    {
                        service = (Service)Activator.CreateInstance(type, true);
                        service.Attach(Application);
                        lock (services) services[type] = service;
                        service.PerformCreate();
                    }
                    // The value OnStartCommand returns is ignored here, whereas Android uses it
                    // (sticky, not sticky, redeliver intent) to decide whether to restart the
                    // service after it is killed.
                    service.OnStartCommand(copy, 0, ++startId);
                }
                catch (Exception e) { ReportCrash(type.Name + " start", e); }
            });
            return new ComponentName(from, type);
        }

        internal static void StopService(Service service)
        {
            Post(() =>
            {
                lock (services)
                {
                    Service current;
                    if (!services.TryGetValue(service.GetType(), out current) || current != service) return;
                    services.Remove(service.GetType());
                }
                try { service.PerformDestroy(); } catch (Exception e) { ReportCrash(service.GetType().Name + ".OnDestroy", e); }
            });
        }

        // ---- broadcasts ----

        internal sealed class BroadcastRecord
        {
            public bool Ordered;
            public bool Aborted;
        }

        sealed class Registration
        {
            public BroadcastReceiver Receiver;
            public IntentFilter Filter;
            public string Scope;
        }

        static readonly List<Registration> registrations = new List<Registration>();

        internal static Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter, string scope = "global")
        {
            lock (registrations) registrations.Add(new Registration { Receiver = receiver, Filter = filter, Scope = scope });
            // This always returns null, whereas Android's RegisterReceiver returns the current
            // sticky broadcast that matches the filter, if there is one.
            return null;
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver, string scope = "global")
        {
            lock (registrations)
            {
                if (registrations.RemoveAll(r => r.Receiver == receiver && r.Scope == scope) == 0 && scope == "global")
                    throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
            }
        }

        // Delivers on the main looper: an ordered broadcast goes to one receiver at a time by priority (highest first),
        // until one aborts. Others go to all.
        internal static void SendBroadcast(Context from, Intent intent, bool ordered, string scope = "global")
        {
            var copy = new Intent(intent);
            Log("ActivityManager", (ordered ? "ORDERED BROADCAST " : "BROADCAST ") + copy + (scope == "global" ? "" : " (" + scope + ")"));
            Post(() =>
            {
                var record = new BroadcastRecord { Ordered = ordered };
                var targets = new List<KeyValuePair<int, Func<BroadcastReceiver>>>();
                lock (registrations)
                    foreach (var r in registrations.Where(r => r.Scope == scope && (copy.Component == null) && r.Filter.Matches(copy)))
                    {
                        var receiver = r.Receiver;
                        targets.Add(new KeyValuePair<int, Func<BroadcastReceiver>>(r.Filter.Priority, () => receiver));
                    }
                if (scope == "global")
                    foreach (var t in Components(typeof(BroadcastReceiver)).Where(t => t.IsDefined(typeof(BroadcastReceiverAttribute), false)))
                    {
                        var type = t;
                        if (copy.Component != null)
                        {
                            if (copy.Component.Type == t || copy.Component.ClassName == t.FullName)
                                targets.Add(new KeyValuePair<int, Func<BroadcastReceiver>>(0, () => (BroadcastReceiver)Activator.CreateInstance(type, true)));
                            continue;
                        }
                        var filter = t.GetCustomAttributes<IntentFilterAttribute>(false).Select(IntentFilter.FromAttribute).FirstOrDefault(f => f.Matches(copy));
                        if (filter != null)
                            targets.Add(new KeyValuePair<int, Func<BroadcastReceiver>>(filter.Priority, () => (BroadcastReceiver)Activator.CreateInstance(type, true)));
                    }
                // Every receiver gets the Application here, whereas Android gives a receiver
                // registered in code the context it was registered with.
                var context = Application ?? from;
                foreach (var target in targets.OrderByDescending(t => t.Key).ToList())
                {
                    BroadcastReceiver receiver = null;
                    try
                    {
                        receiver = target.Value();
                        receiver.Pending = record;
                        receiver.OnReceive(context, ordered ? new Intent(copy) : copy);
                    }
                    catch (Exception e) { ReportCrash((receiver == null ? "receiver" : receiver.GetType().Name) + ".OnReceive", e); }
                    finally { if (receiver != null) receiver.Pending = null; }
                    if (record.Aborted) break;
                }
            });
        }

        // Sends a broadcast as the system or another app would (connectivity change, time set...).
        public static void SendSystemBroadcast(Intent intent)
        {
            SendBroadcast(Application, intent, false);
            RunUntilIdle();
        }
    }
}
