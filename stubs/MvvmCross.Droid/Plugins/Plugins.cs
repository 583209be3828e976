// Stand-in for the Android parts of MvvmCross 3's plugins: DownloadCache (a Bitmap image cache on disk with its JSON index, downloading through the REST client), File (the app's files folder), WebBrowser (an ACTION_VIEW intent), Color (MvxColor to Android Color) and Visibility (bool to ViewStates).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Droid;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Plugins;
using Cirrious.CrossCore.UI;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.Plugins.DownloadCache;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.Plugins.Network.Rest;
using Cirrious.MvvmCross.Plugins.WebBrowser;
using Newtonsoft.Json;

namespace Cirrious.MvvmCross.Plugins.DownloadCache.Droid
{
    // The app's Setup always gives one.
    public class MvxDownloadCacheConfiguration : IMvxPluginConfiguration
    {
        public string CacheName { get; set; }
        public string CacheFolderPath { get; set; }
        public int MaxFiles { get; set; }
        public TimeSpan MaxFileAge { get; set; }
        public int MaxInMemoryFiles { get; set; }
        public int MaxInMemoryBytes { get; set; }
        public int MaxConcurrentDownloads { get; set; }
    }

    public class Plugin : IMvxConfigurablePlugin
    {
        private MvxDownloadCacheConfiguration _configuration;

        public void Configure(IMvxPluginConfiguration configuration)
        {
            // A configuration of any other type silently becomes null here, whereas MvvmCross
            // throws an MvxException for it. A null configuration then reaches the MvxImageCache
            // constructor, which throws NullReferenceException when it reads
            // MaxConcurrentDownloads.
            _configuration = configuration as MvxDownloadCacheConfiguration;
        }

        public void Load()
        {
            Mvx.RegisterSingleton<IMvxImageCache<Bitmap>>(new MvxImageCache(_configuration));
            Mvx.RegisterType<Cirrious.CrossCore.Core.IMvxImageHelper<Bitmap>, MvxDynamicImageHelper>();
        }
    }

    // Images by URL: in memory (the most recent few), else in the cache folder through its index, else downloaded there.
    public class MvxImageCache : IMvxImageCache<Bitmap>
    {
        private readonly MvxDownloadCacheConfiguration _configuration;
        private readonly SemaphoreSlim _downloads;
        private readonly object _lock = new object();
        private readonly LinkedList<KeyValuePair<string, Bitmap>> _memory = new LinkedList<KeyValuePair<string, Bitmap>>();
        private List<MvxFileDownloadCache.Entry> _index;

        public MvxImageCache(MvxDownloadCacheConfiguration configuration)
        {
            _configuration = configuration;
            _downloads = new SemaphoreSlim(Math.Max(1, configuration.MaxConcurrentDownloads));
        }

        private string IndexPath
        {
            get { return System.IO.Path.Combine(_configuration.CacheFolderPath, _configuration.CacheName + "_CacheIndex.txt"); }
        }

        public void RequestImage(string url, Action<Bitmap> success, Action<Exception> error)
        {
            Task.Run(async () =>
            {
                try
                {
                    success(await GetAsync(url).ConfigureAwait(false));
                }
                catch (Exception e)
                {
                    error(e);
                }
            });
        }

        private async Task<Bitmap> GetAsync(string url)
        {
            lock (_lock)
            {
                var cached = _memory.FirstOrDefault(p => p.Key == url);
                if (cached.Value != null)
                    return cached.Value;
            }
            var path = FindFile(url) ?? await DownloadAsync(url).ConfigureAwait(false);
            var bitmap = BitmapFactory.DecodeFile(path);
            if (bitmap == null)
                throw new IOException("Could not decode the image from " + url);
            Remember(url, bitmap);
            return bitmap;
        }

        private string FindFile(string url)
        {
            lock (_lock)
            {
                var entry = Index.FirstOrDefault(e => e.HttpSource == url);
                if (entry == null || !System.IO.File.Exists(entry.DownloadedPath))
                    return null;
                entry.WhenLastAccessedUtc = DateTime.UtcNow;
                return entry.DownloadedPath;
            }
        }

        private async Task<string> DownloadAsync(string url)
        {
            await _downloads.WaitAsync().ConfigureAwait(false);
            try
            {
                var received = new TaskCompletionSource<MvxStreamRestResponse>();
                new MvxRestClient().MakeRequest(new MvxRestRequest(url, accept: "*/*"), received.SetResult, received.SetException);
                var response = await received.Task.ConfigureAwait(false);
                Directory.CreateDirectory(_configuration.CacheFolderPath);
                var path = System.IO.Path.Combine(_configuration.CacheFolderPath, Guid.NewGuid().ToString("N"));
                using (var file = System.IO.File.Create(path))
                    response.Stream.CopyTo(file);
                lock (_lock)
                {
                    Index.RemoveAll(e => e.HttpSource == url);
                    Index.Add(new MvxFileDownloadCache.Entry { HttpSource = url, DownloadedPath = path, WhenDownloadedUtc = DateTime.UtcNow, WhenLastAccessedUtc = DateTime.UtcNow });
                    Prune();
                    System.IO.File.WriteAllText(IndexPath, JsonConvert.SerializeObject(_index));
                }
                return path;
            }
            finally
            {
                _downloads.Release();
            }
        }

        // The index as saved, less the files that have gone or grown older than MaxFileAge.
        private List<MvxFileDownloadCache.Entry> Index
        {
            get
            {
                if (_index != null)
                    return _index;
                _index = System.IO.File.Exists(IndexPath)
                    ? JsonConvert.DeserializeObject<List<MvxFileDownloadCache.Entry>>(System.IO.File.ReadAllText(IndexPath)) ?? new List<MvxFileDownloadCache.Entry>()
                    : new List<MvxFileDownloadCache.Entry>();
                _index.RemoveAll(e => DateTime.UtcNow - e.WhenDownloadedUtc > _configuration.MaxFileAge || !System.IO.File.Exists(e.DownloadedPath));
                return _index;
            }
        }

        // Keeps at most MaxFiles files, dropping the least recently used.
        private void Prune()
        {
            foreach (var entry in _index.OrderBy(e => e.WhenLastAccessedUtc).Take(Math.Max(0, _index.Count - _configuration.MaxFiles)).ToList())
            {
                _index.Remove(entry);
                System.IO.File.Delete(entry.DownloadedPath);
            }
        }

        private void Remember(string url, Bitmap bitmap)
        {
            lock (_lock)
            {
                _memory.AddFirst(new KeyValuePair<string, Bitmap>(url, bitmap));
                long bytes = _memory.Sum(p => (long)p.Value.ByteCount);
                while (_memory.Count > 1 && (_memory.Count > _configuration.MaxInMemoryFiles || bytes > _configuration.MaxInMemoryBytes))
                {
                    bytes -= _memory.Last.Value.Value.ByteCount;
                    _memory.RemoveLast();
                }
            }
        }
    }

    // Tells (on the main thread) of the image for ImageUrl: DefaultImagePath's while there is no URL, while it loads and when it fails.
    // Paths are "res:name" (a drawable), an asset name, or a file path.
    public class MvxDynamicImageHelper : Cirrious.CrossCore.Core.IMvxImageHelper<Bitmap>
    {
        private readonly IMvxImageCache<Bitmap> _cache;
        private string _imageUrl;
        private int _generation;

        public MvxDynamicImageHelper(IMvxImageCache<Bitmap> cache)
        {
            _cache = cache;
        }

        public string DefaultImagePath { get; set; }

        public event EventHandler<MvxValueEventArgs<Bitmap>> ImageChanged;

        public string ImageUrl
        {
            get { return _imageUrl; }
            set
            {
                if (_imageUrl == value)
                    return;
                _imageUrl = value;
                var generation = ++_generation;
                ShowLocal(DefaultImagePath, generation);
                if (string.IsNullOrEmpty(value))
                    return;
                if (!value.StartsWith("http:", StringComparison.OrdinalIgnoreCase) && !value.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
                {
                    ShowLocal(value, generation);
                    return;
                }
                // A failed download only traces a warning, so the default image stays shown.
                // MvvmCross's helper also has an ErrorImagePath and shows that image on failure,
                // and this stub has neither.
                _cache.RequestImage(value, bitmap => Raise(bitmap, generation), e => MvxTrace.Warning("Image {0} failed: {1}", value, e.Message));
            }
        }

        private void ShowLocal(string path, int generation)
        {
            if (string.IsNullOrEmpty(path))
                return;
            Bitmap bitmap = null;
            try
            {
                var context = Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;
                if (path.StartsWith("res:", StringComparison.Ordinal))
                    bitmap = BitmapFactory.DecodeResource(context.Resources, context.Resources.GetIdentifier(path.Substring(4), "drawable", context.PackageName));
                else if (System.IO.File.Exists(path))
                    bitmap = BitmapFactory.DecodeFile(path);
                else
                    using (var stream = context.Assets.Open(path))
                        bitmap = BitmapFactory.DecodeStream(stream);
            }
            catch (Exception e)
            {
                MvxTrace.Warning("Could not load the local image {0}: {1}", path, e.Message);
            }
            if (bitmap != null)
                Raise(bitmap, generation);
        }

        private void Raise(Bitmap bitmap, int generation)
        {
            Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(() =>
            {
                var handler = ImageChanged;
                if (generation == _generation && handler != null)
                    handler(this, new MvxValueEventArgs<Bitmap>(bitmap));
            });
        }

        public void Dispose()
        {
            ImageChanged = null;
            _generation++;
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.File.Droid
{
    // Relative paths of the file store live in the app's files folder.
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            var root = Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext.FilesDir.AbsolutePath;
            Mvx.RegisterSingleton<IMvxFileStore>(new MvxFileStore { RootFolder = root });
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.WebBrowser.Droid
{
    public class MvxWebBrowserTask : IMvxWebBrowserTask
    {
        // Hands the URL to the browser app as an ACTION_VIEW intent.
        public void ShowWebPage(string url)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            var activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            if (activity != null)
            {
                activity.StartActivity(intent);
                return;
            }
            intent.AddFlags(ActivityFlags.NewTask);
            Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext.StartActivity(intent);
        }
    }

    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            Mvx.RegisterSingleton<IMvxWebBrowserTask>(new MvxWebBrowserTask());
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.Color.Droid
{
    public static class MvxColorExtensions
    {
        public static Android.Graphics.Color ToAndroidColor(this MvxColor color)
        {
            return new Android.Graphics.Color(color.R, color.G, color.B, color.A);
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.Visibility
{
    // true, a non-empty string, a non-zero number or any other object shows the view; false, null, "" and 0 make it Gone.
    public class MvxVisibilityValueConverter : IMvxValueConverter
    {
        protected static bool IsVisible(object value)
        {
            if (value == null)
                return false;
            if (value is bool)
                return (bool)value;
            if (value is string)
                return ((string)value).Length > 0;
            if (value is IConvertible && value.GetType().IsPrimitive)
                return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
            return true;
        }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return IsVisible(value) ? ViewStates.Visible : ViewStates.Gone;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class MvxInvertedVisibilityValueConverter : MvxVisibilityValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return IsVisible(value) ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
