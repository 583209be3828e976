// Stand-in for MvvmCross 3's smaller plugins: Json (Newtonsoft text serializer), WebBrowser and DownloadCache contracts, and the loaders of plugins whose parts are all on the platform side.
using System;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Plugins;
using Newtonsoft.Json;

namespace Cirrious.MvvmCross.Plugins.Json
{
    public interface IMvxJsonConverter : IMvxTextSerializer
    {
    }

    public class MvxJsonConverter : IMvxJsonConverter
    {
        public T DeserializeObject<T>(string inputText) { return JsonConvert.DeserializeObject<T>(inputText); }
        public string SerializeObject(object toSerialise) { return JsonConvert.SerializeObject(toSerialise); }
    }

    public sealed class PluginLoader : MvxPluginLoader<PluginLoader>
    {
        protected override void Load()
        {
            var converter = new MvxJsonConverter();
            RegisterUnlessPresent<IMvxJsonConverter>(() => converter);
            RegisterUnlessPresent<IMvxTextSerializer>(() => converter);
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.WebBrowser
{
    // Implemented and registered by the platform side.
    public interface IMvxWebBrowserTask
    {
        void ShowWebPage(string url);
    }

    public sealed class PluginLoader : MvxPluginLoader<PluginLoader>
    {
    }
}

namespace Cirrious.MvvmCross.Plugins.DownloadCache
{
    public class MvxFileDownloadCache
    {
        // One row of the cache index: where a URL's file was stored and when it was fetched and last used.
        public class Entry
        {
            public string HttpSource { get; set; }
            public string DownloadedPath { get; set; }
            public DateTime WhenDownloadedUtc { get; set; }
            public DateTime WhenLastAccessedUtc { get; set; }
        }
    }

    public interface IMvxImageCache<T>
    {
        void RequestImage(string url, Action<T> success, Action<Exception> error);
    }

    public sealed class PluginLoader : MvxPluginLoader<PluginLoader>
    {
    }
}

namespace Cirrious.MvvmCross.Plugins.ThreadUtils
{
    public sealed class PluginLoader : MvxPluginLoader<PluginLoader>
    {
    }
}

namespace Cirrious.MvvmCross.Plugins.Visibility
{
    public sealed class PluginLoader : MvxPluginLoader<PluginLoader>
    {
    }
}

namespace Cirrious.MvvmCross.Plugins.Color
{
    public sealed class PluginLoader : MvxPluginLoader<PluginLoader>
    {
    }
}

// Namespaces the code imports but takes nothing from: each holds only a marker so that the import resolves.
namespace Cirrious.MvvmCross.Plugins.Messenger
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cirrious.CrossCore.WeakSubscription
{
    internal static class NamespaceMarker
    {
    }
}
