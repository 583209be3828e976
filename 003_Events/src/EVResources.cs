/*
 * Resolves named resource files for one EVContext, whose Root folder is the writable location.
 * BuildResource first looks under Root. If the file is not there, it checks the bundle path and
 * its initial_cache subfolder on disk. Failing that, it copies a matching bundle item into Root.
 * Instances are created per call through GetResource or the two static shortcuts, and each one
 * resolves the file store and path provider from the Mvx container. ReadDownloadedConferenceAsync
 * separately loads a conference's saved conference.xml from the application root.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Cirrious.CrossCore;

using Cirrious.MvvmCross.Plugins.File;

using Events.Conference;
using Events.Data.DTO;
using Events.EVResource;
using Events.Extensions;
using Events.Logging;
using Events.PlatformBridge;

namespace Events
{
    public sealed class EVResources
    {
        private readonly IMvxFileStore _fileStore;
        private readonly EVContext _context;
        private readonly IPlatformPathProvider _pathProvider;

        private EVResources(EVContext context)
        {
            _context = context;
            _fileStore = Mvx.Resolve<IMvxFileStore>();
            _pathProvider = Mvx.Resolve<IPlatformPathProvider>();
        }

        public static EVResources GetResource(EVContext context)
        {
            return new EVResources(context);
        }

        /// <summary>
        /// The conference manager is resolved on every read, so the result follows whichever
        /// conference is current at that moment, and that conference must not be null.
        /// </summary>
        public static EVResources CurrentConferenceResources
        {
            get
            {
                var currentConference = Mvx.Resolve<IConferenceManager>().CurrentConference;
                EVContext context = currentConference.Context;
                return GetResource(context);
            }
        }

        public static EVResources ApplicationResources
        {
            get
            {
                EVContext context = App.Context;
                return GetResource(context);
            }
        }

        public string GetFullPath(string fileName)
        {
            string combinedPath = _fileStore.PathCombine(_context.Root, fileName);
            return combinedPath;
        }

        private static readonly ILogger _logger = LoggerFactory.Create<EVResources>();

        /// <summary>
        /// Lookup order for a name such as logo.png: Root/logo.png if it exists. Otherwise
        /// BundlePath/logo.png or BundlePath/initial_cache/logo.png, returned where they are.
        /// Otherwise the bundle item BundleFolder/logo.png, or else initial_cache/logo.png, is
        /// copied to Root/logo.png.
        /// </summary>
        private IResource BuildResource(string name)
        {
            string combinedPath = _fileStore.PathCombine(_context.Root, name);

            if (!_fileStore.Exists(combinedPath))
            {
                var currentPath = _fileStore.PathCombine(_pathProvider.BundlePath, name);
                if (_fileStore.Exists(currentPath))
                {
                    return new LocalResource(currentPath, _fileStore);
                }

                currentPath = _fileStore.PathCombine(_pathProvider.BundlePath + "/initial_cache", name);
                if (_fileStore.Exists(currentPath))
                {
                    return new LocalResource(currentPath, _fileStore);
                }

                var bundleResourse = EVBundle.Instance.GetBundleResource(_fileStore.PathCombine(_pathProvider.BundleFolder, name));

                // copy
                var action = new Action(() =>
                {
                    // read all bytes from bundle and put to fileStorage
                    var bytes = bundleResourse.Open().ReadFully();

                    // The folder is created before writing, so the first copy into a fresh context
                    // root does not fail for lack of a directory.
                    _fileStore.EnsureFolderExists(_context.Root);
                    _fileStore.WriteFile(combinedPath, bytes);
                });

                if (bundleResourse.Exists)
                {
                    // The copy runs synchronously and reads the whole bundle item into memory
                    // before writing it.
                    action();
                }
                else
                {
                    // The action captures the variable, not its value, so after this reassignment
                    // calling action reads from the initial_cache item.
                    bundleResourse = EVBundle.Instance.GetBundleResource(_fileStore.PathCombine("initial_cache", name));
                    if (bundleResourse.Exists)
                    {
                        action();
                    }
                }
            }

            // When neither bundle source exists, this still returns a LocalResource pointing at
            // the missing file under Root.
            return new LocalResource(combinedPath, _fileStore);
        }

        public IResource GetResource(string name)
        {
            // A null name maps to the fixed __null__ file under Root instead of throwing, and it
            // skips the bundle fallback.
            return name == null ? new LocalResource(GetFullPath("__null__"), _fileStore) : this.BuildResource(name);
        }

        public LocalResource GetLocalResource(string name)
        {
            // Unlike GetResource, this never consults or copies from the bundle; the path is
            // simply Root combined with the name.
            return name == null
                ? new LocalResource(GetFullPath("__null__"), _fileStore) : new LocalResource(GetFullPath(name), _fileStore);
        }

        public static readonly IResource EmptyResource = new EmptyResource();

        public static async Task<IConference> ReadDownloadedConferenceAsync(ConferenceStartupBundle startupBundle)
        {
            // GetById runs outside the try, so its failures propagate, while the file reading
            // below can only fail softly.
            IConference conference = Conference.Conference.GetById(startupBundle.ConferenceId);

            try
            {
                var fileSystem = Mvx.Resolve<IMvxFileStore>();
                var conferenceRootPath = fileSystem.PathCombine(App.Context.Root, startupBundle.ConferenceId.ToString());
                // Settings are loaded only when both App.Context.Root/<ConferenceId> and the
                // conference.xml inside it exist; otherwise the conference is returned without
                // loaded settings.
                if (fileSystem.FolderExists(conferenceRootPath))
                {
                    var settingsFilePath = fileSystem.PathCombine(conferenceRootPath, "conference.xml");
                    if (fileSystem.Exists(settingsFilePath))
                    {
                        // Because of ConfigureAwait(false), LoadSettings may run off the caller's
                        // synchronization context.
                        var loadedSettingsText = await fileSystem.ReadTextFileAsync(settingsFilePath).ConfigureAwait(false);
                        conference.LoadSettings(loadedSettingsText);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from file access or LoadSettings are logged and swallowed, so callers get
                // the conference object either way.
                _logger.Error("Failed to read conference from file system.", ex);
            }

            return conference;
        }
    }
}
