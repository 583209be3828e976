/*
 * Registers a broadcast receiver for a filter built on demand and returns a handle whose Dispose
 * unregisters that receiver from the same context. The filter is disposed as soon as registration
 * returns.
 */
using System;
using Android.Content;

namespace Events.Android.Misc.BroadcastReceivers
{
    internal static class BroadcastReceiverExtensions
    {
        public static IDisposable Register(this BroadcastReceiver self, Context context, Func<IntentFilter> filterFactory)
        {
            using (var filter = filterFactory())
            {
                context.RegisterReceiver(self, filter);
            }

            return new BroadcastReceiverRegistration(self, context);
        }

        private sealed class BroadcastReceiverRegistration : IDisposable
        {
            private bool _disposed;
            private readonly BroadcastReceiver _receiver;
            private readonly Context _context;

            public BroadcastReceiverRegistration(BroadcastReceiver receiver, Context context)
            {
                _receiver = receiver;
                _context = context;
            }

            /// <summary>
            /// A second Dispose throws ObjectDisposedException rather than being ignored, so each
            /// registration must be disposed exactly once.
            /// </summary>
            public void Dispose()
            {
                if (!_disposed)
                {
                    _context.UnregisterReceiver(_receiver);

                    _disposed = true;
                }
                else
                {
                    throw new ObjectDisposedException("BroadcastReceiverRegistration");
                }
            }
        }
    }
}
