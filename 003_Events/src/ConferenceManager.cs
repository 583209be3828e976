/*
 * Keeps track of the current conference and whether it is open, and deletes a conference's stored
 * data. Both values are read and written under one lock, so callers on different threads see them
 * together. OpenConference sets the conference and marks it open in one step. CloseConference
 * clears only the flag and keeps the instance.
 */
using Cirrious.MvvmCross.Plugins.File;

namespace Events
{
    public class ConferenceManager : IConferenceManager
    {
        private const string LTAG = "ConferenceManager";
        private readonly IMvxFileStore _fileStore;
        private readonly object _lockObj;
        private bool _isConferenceOpened;
        private Conference.IConference _currentConference;

		public ConferenceManager(IMvxFileStore fileStore)
		{
		    _fileStore = fileStore;
            _lockObj = new object();
		}

        public Conference.IConference CurrentConference
        {
            get
            {
                lock (_lockObj)
                {
                    return _currentConference;
                }
            }
            // The flag is recomputed on every set, so opening the same instance again after
            // CloseConference opens it.
            private set
            {
                lock (_lockObj)
                {
                    if (_currentConference != value)
                    {
                        _currentConference = value;
                    }
                    _isConferenceOpened = _currentConference != null;
                }
            }
        }

        public void CloseConference()
        {
            lock (_lockObj)
            {
                _isConferenceOpened = false;
            }
        }

        public bool IsConferenceOpened
        {
            get
            {
                lock (_lockObj)
                {
                    // Both conditions are needed, so opening with null reports not opened even
                    // though the setter ran.
                    return _isConferenceOpened && _currentConference != null;
                }
            }
        }

        public void OpenConference(Conference.IConference conference)
        {
            CurrentConference = conference;
        }

        public void DeleteConferenceData(Events.Conference.IConference conference)
        {
            // The true argument makes the delete recursive, so everything under the conference's
            // root folder is removed.
            _fileStore.DeleteFolder(conference.Context.Root, true);
        }
    }
}
