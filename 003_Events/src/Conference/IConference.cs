/*
 * Represents one conference: its id, context and id storage, and the user, which changes through
 * Login and Logout. It also holds settings, loaded from an XML string, and a preferences store.
 */
using Events.DAL;
using Events.Services.Login;
using Events.PlatformBridge;

namespace Events.Conference
{
    public interface IConference
    {
        int Id { get; }

        ConferenceContext Context { get; }

        IdStorage IdStorage { get; }

        IUserInfo User { get; }
        
        void Login(IUserInfo user);

        void Logout();

        IConferenceSettings Settings { get; }

        void LoadSettings(string xmlData);

        IPreferences PreferencesStore { get; }
    }
}
