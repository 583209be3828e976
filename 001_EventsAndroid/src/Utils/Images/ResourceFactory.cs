/*
 * Creates IResource objects for three kinds of source: files packaged as app assets, compiled
 * Android resources looked up by integer id, and plain filesystem paths. The factory holds only a
 * Context and passes it to the asset and resource kinds; the filesystem kind needs none. Each kind
 * logs its Id when opened, builds that Id from a kind-specific prefix plus the name or id, and
 * answers Exists in its own way.
 */
using Events.Services;

namespace Events.Android.Utils.Images
{
    public sealed class ResourceFactory
    {
        private readonly global::Android.Content.Context _context;

        private ResourceFactory(global::Android.Content.Context context)
        {
            _context = context;
        }

        /// <summary>
        /// Returns a new factory on every call; nothing is cached or shared between instances.
        /// </summary>
        public static ResourceFactory GetInstance(global::Android.Content.Context context)
        {
            return new ResourceFactory(context);
        }

        public global::Android.Content.Context Context { get {return _context; } }
        public IResource GetAssets(string assetName)
        {
            return new AssetsResource(_context, assetName);
        }

        public IResource GetAndroidResource(int resourceId)
        {
            return new AndroidResource(_context, resourceId);
        }

        public IResource GetFilesystemResource(string fileName)
        {
            return new FilesystemResource(fileName);
        }

        /// <summary>
        /// GetIdentifier yields 0 when no drawable of that name exists in the app package; the
        /// resulting resource then reports Exists as false, because looking up entry name 0 fails.
        /// </summary>
        public IResource GetAndroidDrawable(string name)
        {
             int resourceId =_context.Resources.GetIdentifier(name, "drawable", _context.PackageName);
             return GetAndroidResource(resourceId);
        }

        private sealed class AssetsResource : IResource
        {

            /// <summary>
            /// The prefix keeps Ids from different kinds apart, so asset logo.png gives
            /// AssetsResource#logo.png and cannot collide with a file path of the same text.
            /// </summary>
            private const string IdPrefix = "AssetsResource#";
            private readonly global::Android.Content.Context _context;
            private readonly string _assetName;

            public AssetsResource(global::Android.Content.Context context, string assetName)
            {
                _context = context;
                _assetName = assetName;
            }

            System.IO.Stream IResource.Open()
            {
                Log.Debug("IResource", string.Format("Opening resource: {0}", ((IResource)this).Id));
                return _context.Assets.Open(_assetName);
            }

            string IResource.Id
            {
                get { return IdPrefix + _assetName; }
            }
            /// <summary>
            /// Reported as true without any lookup; a missing asset only shows up when Open is
            /// called.
            /// </summary>
            bool IResource.Exists
            {
                get { return true; }
            }
        }

        private sealed class AndroidResource : IResource
        {

            private const string IdPrefix = "AndroidResource#";
            private readonly int _resourceId;
            private readonly global::Android.Content.Context _context;

            public AndroidResource(global::Android.Content.Context context, int resourceId)
            {
                _context = context;
                _resourceId = resourceId;
            }

            System.IO.Stream IResource.Open()
            {
                Log.Debug("IResource", string.Format("Opening resource: {0}", ((IResource)this).Id));
                return _context.Resources.OpenRawResource(_resourceId);
            }

            string IResource.Id
            {
                get { return IdPrefix + _resourceId.ToString(); }
            }
            bool IResource.Exists
            {
                get
                {
                    string name = null;
                    // A missing id throws NotFoundException, which is mapped to false, as is an
                    // empty entry name.
                    try
                    {
                       name = _context.Resources.GetResourceEntryName(_resourceId);
                    }
                    catch(global::Android.Content.Res.Resources.NotFoundException)
                    {
                        name = null;
                    }

                    return !string.IsNullOrEmpty(name);
                }
            }
        }

        private sealed class FilesystemResource : IResource
        {

            private const string IdPrefix = "FilesystemResource#";
            private readonly string _fileName;

            public FilesystemResource(string fileName)
            {
                _fileName = fileName;
            }

            System.IO.Stream IResource.Open()
            {
                Log.Debug("IResource", string.Format("Opening resource: {0}", ((IResource)this).Id));
                // Returns null instead of throwing when the file is absent, so callers must check
                // the stream; the file is opened read-only and shared only with other readers.
                return (System.IO.File.Exists(_fileName)) ?
                    System.IO.File.Open(_fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read) :
                    null;
            }

            string IResource.Id
            {
                get { return IdPrefix + _fileName; }
            }
            bool IResource.Exists
            {
                get { return System.IO.File.Exists(_fileName); }
            }
        }
    }
}
