using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.IoC;

namespace Events.Utils
{
    /// <summary>
    /// IoC lookups that are safe before the IoC provider exists.
    /// </summary>
    public static class MvxUtils
    {
        public static bool IsMvxInitialized
        {
            get { return MvxSingleton<IMvxIoCProvider>.Instance != null; }
        }

        public static bool SafeTryResolve<T>(out T result) where T : class
        {
            result = null;
            return IsMvxInitialized && Mvx.TryResolve(out result);
        }
    }
}
