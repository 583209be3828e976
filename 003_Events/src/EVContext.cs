using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.File;
using Events.PlatformBridge;

namespace Events
{
    /// <summary>
    /// Names where a context keeps its files, database and preferences: the application-wide
    /// context by default, a conference context for its own data.
    /// </summary>
    public abstract class EVContext
    {
        /// <summary>
        /// Database and preferences name.
        /// </summary>
        public virtual string Id
        {
            get { return "global"; }
        }

        /// <summary>
        /// The application's local folder; conference folders lie beneath it.
        /// </summary>
        public string AppRoot
        {
            get { return Mvx.Resolve<IPlatformPathProvider>().LocalPath; }
        }

        public virtual string Root
        {
            get { return AppRoot; }
        }

        protected IMvxFileStore _fileStore
        {
            get { return Mvx.Resolve<IMvxFileStore>(); }
        }
    }
}
