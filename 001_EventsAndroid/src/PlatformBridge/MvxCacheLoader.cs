/*
 * Wraps the MvvmCross image cache's callback-based RequestImage in a Task, so an image URL can be
 * prefetched into the cache and awaited.
 */
using System.Threading.Tasks;
using Android.Graphics;
using Cirrious.MvvmCross.Plugins.DownloadCache;
using Events.IOC;
using Events.PlatformBridge;
using Events.Services.Update;

namespace Events.Android.PlatformBridge
{
	[Implementation(Scope = Scope.PerContext)]
	internal sealed class MvxCacheLoader : IMvxCacheLoader
	{
		private readonly IMvxImageCache<Bitmap> _mvxCache;

		public MvxCacheLoader(IMvxImageCache<Bitmap> mvxCache)
		{
			_mvxCache = mvxCache;
		}

		Task<bool> IMvxCacheLoader.DownloadToCache(string url)
		{
			TaskCompletionSource<bool> taskSource = new TaskCompletionSource<bool>();
			// Neither outcome faults the task: it completes with true once the bitmap arrives and
			// with false on any error.
			_mvxCache.RequestImage(url, bmp => taskSource.SetResult(true), ex => taskSource.SetResult(false));
			return taskSource.Task;
		}
	}
}
