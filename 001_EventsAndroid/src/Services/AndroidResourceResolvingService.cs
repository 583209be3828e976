/*
 * Maps a resource name to an IResource by trying the app assets, then the drawable resources, then
 * a local directory, then the download cache directory. Each successful result is remembered by
 * name. Names that match nowhere return the shared EmptyResource and are not remembered, so they
 * are looked up again on every call.
 */
using System;
using System.Collections.Generic;
using Events.IOC;
using Events.PlatformBridge;
using Events.Android.Utils.Images;
using Android.Renderscripts;
using System.Linq;
using System.IO;
using Events.Android.PlatformBridge;
using Android.OS;
using Android.App;

namespace Events.Android.Services
{
    [Implementation(Scope = Scope.Singleton, Lazy = true)]
    public class AndroidResourceResolvingService : IResourceResolvingService
    {
        /// <summary>
        /// Both root paths are read once from the IPlatformPathProvider registered with Mvx, which
        /// has to be registered before this service is constructed.
        /// </summary>
        public AndroidResourceResolvingService()
        {
            var platformProvider = Cirrious.CrossCore.Mvx.Resolve<IPlatformPathProvider>();
            _cachePathHolder = platformProvider.DownloadCachePath;
            _externalPathHolder = platformProvider.LocalPath;
        }

        private readonly string _cachePathHolder;

        private readonly string _externalPathHolder;

        private readonly Dictionary<string, IResource> _cache = new Dictionary<string, IResource>();

        private readonly ResourceFactory _resourceFactory = ResourceFactory.GetInstance(global::Android.App.Application.Context);

        public IResource ResolveName(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // A name like img/a.png splits into directory img and file a.png. A bare a.png gives
            // an empty directory, which InResources requires.
            var directory = Path.GetDirectoryName(name);
            var fullName = Path.GetFileName(name);

            IResource result = null;


            if (_cache.ContainsKey(name))
            {
                return _cache[name];
            }

            {
                if (InAssets(directory, fullName))
                {
                    result = _resourceFactory.GetAssets(name);
                }
                else if (InResources(directory, fullName))
                {
                    result = _resourceFactory.GetAndroidDrawable(name);
                }
                else if (InLocal(directory, fullName))
                {
                    result = _resourceFactory.GetFilesystemResource(name);
                }
                else if (InCache(directory, fullName))
                {
                    // Files found in the cache are opened through their full path under the cache
                    // root.
                    var path = NullPathCombine(_cachePathHolder, name);
                    result = _resourceFactory.GetFilesystemResource(path);
                }

                if (result != null)
                {
                    _cache[name] = result;
                }
            }

            return result ?? EmptyResource;
        }

        /// <summary>
        /// Lists the files of the directory under the cache root and matches the exact file name. A
        /// missing directory or any other IO error counts as not found.
        /// </summary>
        private bool InCache(string dir, string name)
        {
            try
            {
                var path = NullPathCombine(_cachePathHolder, dir);

                return Directory.GetFiles(path).Any(f => Path.GetFileName(f) == name);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool InLocal(string dir, string name)
        {
            try
            {
                var path = NullPathCombine(_externalPathHolder, dir);
                return Directory.GetFiles(path).Any(f => Path.GetFileName(f) == name);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Only names without a directory can be drawables. GetIdentifier returns 0 when the app
        /// package has no drawable of that name.
        /// </summary>
        private bool InResources(string dir, string name)
        {
            if (dir != null && dir != string.Empty)
            {
                return false;
            }

            var resourceId = _resourceFactory.Context.Resources.GetIdentifier(name, "drawable",
                _resourceFactory.Context.PackageName);

            return resourceId > 0;
        }

        private bool InAssets(string dir, string name)
        {
            return AssetsProvider.Instance.InAssets(dir, name);
        }

        /// <summary>
        /// Null parts become empty strings, so a null root combined with img gives just img.
        /// </summary>
        private string NullPathCombine(string path1, string path2)
        {
            return Path.Combine(path1 ?? string.Empty, path2 ?? string.Empty);
        }

        public static readonly IResource EmptyResource = new EmptyResourceImpl();

        /// <summary>
        /// Returned for misses: it has an empty id, no stream, and Exists false. Every instance
        /// equals every other and they share one hash code, so a result can be compared with
        /// EmptyResource.
        /// </summary>
        private sealed class EmptyResourceImpl : IResource
        {
            string IResource.Id { get { return string.Empty; } }

            Stream IResource.Open() { return null; }

            bool IResource.Exists { get { return false; } }

            public override bool Equals(object obj)
            {
                return obj != null && obj is EmptyResourceImpl;
            }

            public override int GetHashCode()
            {
                return -1;
            }
        }
    }
}
