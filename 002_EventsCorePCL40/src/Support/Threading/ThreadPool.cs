/*
 * Exposes the runtime thread pool through a WaitCallback delegate of its own. Each callback is
 * wrapped in a lambda before it is queued, and the runtime's return value is passed back
 * unchanged.
 */
using System.Threading;
using System.Security;

namespace Events.Core.PCL40.Support.Threading
{
    public delegate void WaitCallback(object state);

    public static class ThreadPool
    {
        // Wrapps an PCL WaitCallback into an NET40 WaitCallback
        private static System.Threading.WaitCallback WrapCallback(Events.Core.PCL40.Support.Threading.WaitCallback cb)
        {
            // The lambda captures cb and forwards the state it is given.
            return (object o) => cb(o);
        }
        [SecuritySafeCritical]
        public static bool QueueUserWorkItem(Events.Core.PCL40.Support.Threading.WaitCallback callBack) 
        {
            // With no state argument, the runtime passes null to the callback.
            return System.Threading.ThreadPool.QueueUserWorkItem(WrapCallback(callBack));
        }
        [SecuritySafeCritical]
        public static bool QueueUserWorkItem(Events.Core.PCL40.Support.Threading.WaitCallback callBack, object state)
        {
            return System.Threading.ThreadPool.QueueUserWorkItem(WrapCallback(callBack), state);
        }
    }
}
