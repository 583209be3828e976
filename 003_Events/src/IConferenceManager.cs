/*
 * Tracks the conference currently open, opens and closes it, and deletes a conference's stored
 * data.
 */
using Events.Conference;

namespace Events
{
    public interface IConferenceManager
    {
        IConference CurrentConference { get; }

        void OpenConference(IConference conference);

        void CloseConference();

        bool IsConferenceOpened { get; }

        void DeleteConferenceData(IConference conference);
    }
}
