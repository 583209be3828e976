/*
 * Resource backed by a path in the MvvmCross file store; every member asks the store afresh, so
 * nothing is cached.
 */
using System;
using System.IO;
using Cirrious.MvvmCross.Plugins.File;

namespace Events.EVResource
{
    /// <summary>
    /// A file in the local file store, named by its path.
    /// </summary>
    public sealed class LocalResource : IResource
    {
        private readonly string _path;
        private readonly IMvxFileStore _fileStore;

        public LocalResource(string path, IMvxFileStore fileStore)
        {
            _path = path;
            _fileStore = fileStore;
        }

        public string Name
        {
            get { return _path; }
        }

        public Uri Uri
        {
            // The store maps the path to the platform's full path, which must form an absolute URI
            // or the Uri constructor throws.
            get { return new Uri(_fileStore.NativePath(_path)); }
        }

        public bool Exists
        {
            get { return _fileStore.Exists(_path); }
        }

        public Stream Open()
        {
            return _fileStore.OpenRead(_path);
        }

        public override string ToString()
        {
            return string.Format("[LocalResource: Path={0}]", _path);
        }
    }
}
